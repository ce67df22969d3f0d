/*
 * Sequence step that plays a talk sound and shows one speech line for a length-based time, and
 * ends early when Interrupt is pressed.
 */
using System;
using System.Linq;
using PixelEngine;

namespace Ascent
{
    /// <summary>
    /// A SequenceStep that is simply to have an NPC say some text.
    /// </summary>
    public class SpeechSequenceStep : SequenceStep
    {
        PixCollidableObject speaker;
        string message;

        public SpeechSequenceStep(PixCollidableObject speaker, string message)
        {
            this.speaker = speaker;
            this.message = message;
            StartAction = SayText;
            FinishCheck = CheckInterrupt;
            // Length over 10 with a 1.5 floor, plus 0.5: 30 characters give 3.5 seconds, while the
            // bubble itself shows for 3, leaving a half-second gap.
            StepLengthSeconds = Math.Max(message.Length / 10f, 1.5f) + .5f;
        }


        void SayText()
        {
            if (speaker is Player)
            {
                PixGame.Instance.PlaySound("HeroTalk");
            }
            else
            {
                PixGame.Instance.PlaySound("FatherTalk");
            }

            InGameState.Instance.SayText(speaker, message, StepLengthSeconds - .5f);
        }


        /// <summary>
        /// Closes the text and returns true on an Interrupt press, and returns false otherwise.
        /// </summary>
        bool CheckInterrupt(ScriptedSequence sequence)
        {
            if (PixGame.InputManager.WasPressed("Interrupt"))
            {
                InGameState.Instance.CloseText();
                return true;
            }

            return false;
        }
    }
}
