/*
 * Injured first brother who hands over the slingshot. A cut scene is built once in the constructor
 * and handed to BrotherInjured through cutScene only while the Slingshot key is absent. Its last
 * step closes the speech, enables shooting, saves the key, unfreezes the player and shows a
 * power-up message. He is removed entirely once FallTriggered is saved.
 */
using PixelEngine;

namespace Ascent
{
    public class Brother1Injured : BrotherInjured
    {
        ScriptedSequence injuredCutScene;

        public Brother1Injured()
            : base("Brother1")
        {
            injuredCutScene = new ScriptedSequence()
            {
                Steps = new SequenceStep[]
                {
                    new SpeechSequenceStep(this, "I give up!"),
                    new SpeechSequenceStep(this, "I can't get this\ndoor open."),
                    new SpeechSequenceStep(this, "Take my slingshot!\nYou go on!"),
                    new SequenceStep()
                    { 
                        StartAction = () =>
                        {
                            InGameState.Instance.CloseText();
                            // Setting CanShoot and saving the Slingshot key together keeps this
                            // session and later loads in step, since AddedToGame reads the key to
                            // skip the scene.
                            InGameState.Instance.Player.CanShoot = true;
                            PixSaveState.SetInt("Slingshot", 1);
                            InGameState.Instance.Player.Unfreeze();

                            // Touch players get a plain text award. Other input shows the bound
                            // Shoot button image when the input manager has one, and falls back to
                            // a [z] text hint when it returns null.
                            if (AscentGame.UseTouchInput)
                            {
                                InGameState.Instance.AwardPowerUp("You got the Slingshot!\n\nFire it with the Slingshot button.");
                            }
                            else
                            {
                                VerticalStack stack = new VerticalStack();
                                stack.Children.Add(new TextBlock("You got the Slingshot!\n"));

                                PixImage inputImage = PixGame.InputManager.GetInputImage("Shoot");

                                if (inputImage != null)
                                {
                                    HorizontalStack actionStack = new HorizontalStack();
                                    actionStack.Children.Add(new ImageElement(inputImage)
                                        {
                                            VerticalAlignment = EVerticalAlignment.Center,
                                        });

                                    actionStack.Children.Add(new TextBlock(" To Shoot")
                                    {
                                        VerticalAlignment = EVerticalAlignment.Center,
                                    });

                                    stack.Children.Add(actionStack);
                                }
                                else
                                {
                                    stack.Children.Add(new TextBlock("[z] To Shoot"));
                                }

                                InGameState.Instance.AwardPowerUp(stack);
                            }


                        }
                    }
                }
            };

            InteractMessage = "You can use the slingshot\nto shoot rocks.";
        }


        public override void AddedToGame()
        {
            base.AddedToGame();

            // do we already have slingshot?
            triggered = PixSaveState.HasKey("Slingshot");

            // With the key already saved, triggered stays true so BrotherInjured never starts the
            // scene, and cutScene is cleared so it is not updated.
            if (triggered)
            {
                cutScene = null;
            }
            else
            {
                cutScene = injuredCutScene;
            }

            // did we already pass this point?
            // you have to go up to the right to get here...
            // the first normal fall should have left your brother behind
            if (PixSaveState.HasKey("FallTriggered"))
            {
                // FallTriggered is checked after the cut scene setup, so removal wins whatever the
                // slingshot state.
                PixGame.Instance.RemoveObject(this);
            }
        }
    }
}
