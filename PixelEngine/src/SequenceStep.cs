/*
 * Holds the callbacks and length for one step of a ScriptedSequence, which skips any callback left
 * null.
 */
using System;
namespace PixelEngine
{
    public class SequenceStep
    {
        private Action startAction;
        public Action StartAction
        {
            get { return startAction; }
            set { startAction = value; }
        }

        /// <summary>
        /// The length defaults to 0. ScriptedSequence advances on time only when no FinishCheck is
        /// set or this length is above 0.
        /// </summary>
        float stepLengthSeconds = 0;
        public float StepLengthSeconds
        {
            get { return stepLengthSeconds; }
            set { stepLengthSeconds = value; }
        }

        private FinishCheck finishCheck;
        public FinishCheck FinishCheck
        {
            get { return finishCheck; }
            set { finishCheck = value; }
        }

        private UpdateAction updateAction;
        public UpdateAction UpdateAction
        {
            get { return updateAction; }
            set { updateAction = value; }
        }

    }
}
