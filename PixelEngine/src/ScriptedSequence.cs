namespace PixelEngine
{
    /// <summary>
    /// A sequence which executes a number of steps, each with their own actions
    /// </summary>
    public class ScriptedSequence : PixObject
    {
        /// <summary>
        /// Starts the sequence
        /// </summary>
        public virtual void Start()
        {
            // Restarting resets to the first step even if a previous run is still in progress.
            // Steps must hold at least one step, or indexing throws.
            currentStep = 0;
            StartStep();
        }

        private void StartStep()
        {
            // Clears elapsed time before StartAction runs, so the action sees 0 from StepSeconds.
            stepSeconds = 0;
            if (steps[currentStep].StartAction != null)
                steps[currentStep].StartAction();
        }

        float stepSeconds = 0; // elapsed seconds on the current step

        /// <summary>
        /// Gets the seconds elapsed on the current step
        /// </summary>
        public float StepSeconds
        {
            get
            {
                return stepSeconds;
            }
        }

        int currentStep = 0;

        public override void Update(float secondsElapsed)
        {
            // check to see if we're done w/ the sequence
            if (currentStep >= steps.Length)
                return;

            if (steps[currentStep].UpdateAction != null)
                steps[currentStep].UpdateAction(secondsElapsed);

            stepSeconds += secondsElapsed;

            // when it's time for the next step, move on
            // important - an undefined step time will not move on
            bool finished = false;
            if (steps[currentStep].FinishCheck != null)
            {
                finished = steps[currentStep].FinishCheck(this);
            }

            // Time is checked only when there is no FinishCheck or a positive length. A step with
            // no check and length 0 ends on its first update, because any positive elapsed time is
            // greater than 0.
            if (!finished &&
                (steps[currentStep].FinishCheck == null || 
                steps[currentStep].StepLengthSeconds > 0))
            {
                // Strictly greater, so a step of 1 second with updates of 0.5 ends on the third
                // update.
                finished = stepSeconds > steps[currentStep].StepLengthSeconds;
            }

            if(finished)
            {
                NextStep();
            }
        }

        /// <summary>
        /// Mark the current step as finished, and moves on to the next step
        /// </summary>
        public void NextStep()
        {
            // Moving past the last step leaves currentStep at or past Length, which Update treats
            // as finished; no StartAction runs.
            ++currentStep;

            if (currentStep < steps.Length)
                StartStep();
        }

        /// <summary>
        /// Gets or sets the steps used
        /// </summary>
        public SequenceStep[] Steps
        {
            get { return steps; }
            set { steps = value; }
        }

        /// <summary>
        /// Represents all the steps in this sequence
        /// </summary>
        private SequenceStep[] steps;
    }
}
