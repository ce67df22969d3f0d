/*
 * Injured third brother who gives the jump boots through a five-line cut scene, used only while
 * the Boots key is unsaved. Its final step closes the speech, enables double jumping, saves the
 * key, unfreezes the player and announces the boots. The brother is removed once the Gloves key,
 * which the second brother awards, exists.
 */
using PixelEngine;

namespace Ascent
{
    public class Brother3Injured : BrotherInjured
    {
        ScriptedSequence injuredCutScene;

        public Brother3Injured()
            : base("Brother3")
        {
            injuredCutScene = new ScriptedSequence()
            {
                Steps = new SequenceStep[]
                {
                    new SpeechSequenceStep(this, "I...\nI think I broke my leg!"),
                    new SpeechSequenceStep(this, "Here!\nTake my boots!"),
                    new SpeechSequenceStep(this, "If you wear them\nyou can jump higher!"),
                    new SpeechSequenceStep(this, "Try to find a way\nto open that door."),
                    new SpeechSequenceStep(this, "I think I can\nget home if you do."),
                    new SequenceStep()
                    { 
                        StartAction = () =>
                        {
                            InGameState.Instance.CloseText();
                            // The saved Boots key is what AddedToGame reads on later loads to set
                            // triggered and skip this scene.
                            InGameState.Instance.Player.CanDoubleJump = true;
                            PixSaveState.SetInt("Boots", 1);
                            InGameState.Instance.Player.Unfreeze();
                            InGameState.Instance.AwardPowerUp("You got the Jump Boots!\n\nJump in mid-air for an\nextra boost.");
                        }
                    }
                }
            };

            InteractMessage = "To use the jump boots\njump again when you are\nin the air.";
        }


        public override void AddedToGame()
        {
            base.AddedToGame();

            // already triggered?
            triggered = PixSaveState.HasKey("Boots");

            if (triggered)
            {
                cutScene = null;
            }
            else
            {
                cutScene = injuredCutScene;
            }

            // already passed?
            if (PixSaveState.HasKey("Gloves"))
            {
                // Removal comes after the cut scene choice, so a passed brother is gone regardless
                // of the Boots key.
                PixGame.Instance.RemoveObject(this);
            }
        }
    }
}
