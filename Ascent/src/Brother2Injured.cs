/*
 * Injured second brother who gives the climbing gloves. The gloves cut scene is attached only
 * while the Gloves key is unsaved; its final step enables climbing, saves the key, unfreezes the
 * player and shows the award. He is removed once the Slingshot key exists, which the first
 * brother's scene saves.
 */
using System.Linq;
using PixelEngine;

namespace Ascent
{
    public class Brother2Injured : BrotherInjured
    {
        ScriptedSequence injuredCutScene;

        public Brother2Injured()
            : base("Brother2")
        {
            injuredCutScene = new ScriptedSequence()
            {
                Steps = new SequenceStep[]
                {
                    new SpeechSequenceStep(this, "The vines broke!"),
                    new SpeechSequenceStep(this, "And I think I\nsprained my wrist."),
                    new SpeechSequenceStep(this, "Take my gloves!\nThen you can climb!"),
                    new SequenceStep()
                    { 
                        StartAction = () =>
                        {
                            InGameState.Instance.Player.CanClimb = true;
                            PixSaveState.SetInt("Gloves", 1);
                            InGameState.Instance.Player.Unfreeze();
                            InGameState.Instance.AwardPowerUp("You got the Climbing Gloves!\n\nNow you can climb vines\nand jump from them.");
                        }
                    }
                }
            };

            InteractMessage = "You can use the gloves\nto climb vines.";
        }


        public override void AddedToGame()
        {
            base.AddedToGame();

            // do we already have stuff?
            triggered = PixSaveState.HasKey("Gloves");

            // A saved Gloves key leaves triggered true and no scene, so meeting him again only
            // offers the gloves hint through InteractMessage.
            if (triggered)
            {
                cutScene = null;
            }
            else
            {
                cutScene = injuredCutScene;
            }

            // did we already pass this part?
            if (PixSaveState.HasKey("Slingshot"))
            {
                PixGame.Instance.RemoveObject(this);
            }
        }
    }
}
