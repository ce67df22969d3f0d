/*
 * The Shrine of Earth, saved as "Earth", which grants stomping. On touch input it shows a plain
 * message. Otherwise it builds a popup showing the Stomp input's image, or the text "[Down] To
 * Stomp" when no image exists. Kneeling again repeats all of this.
 */
using PixelEngine;

namespace Ascent
{
    public class ShrineEarth : Shrine
    {
        protected override string SaveName
        {
            get { return "Earth"; }
        }

        public ShrineEarth()
        {
            Image = PixGame.Instance.GetImage("ShrineEarth");
            CollisionEnabled = true;
        }

        public override void Activate()
        {
            if (AscentGame.UseTouchInput)
            {
                InGameState.Instance.ShowPopup("You have been blessed by\nthe Shrine of Earth.\n\nWhile jumping, flick down to\nbecome heavy and stomp.");
            }
            else
            {
                VerticalStack messageStack = new VerticalStack();
                messageStack.Children.Add(new TextBlock("You have been blessed by\nthe Shrine of Earth.\n\nWhile jumping, you can\nbecome heavy and stomp.\n"));

                // A null image means the input has no picture, so the fallback text is shown
                // instead.
                PixImage inputImage = PixGame.InputManager.GetInputImage("Stomp");
                if (inputImage != null)
                {
                    HorizontalStack horStack = new HorizontalStack();
                    horStack.Children.Add(new ImageElement(inputImage) { VerticalAlignment = EVerticalAlignment.Center });
                    horStack.Children.Add(new TextBlock(" To Stomp") { VerticalAlignment = EVerticalAlignment.Center });
                    messageStack.Children.Add(horStack);
                }
                else
                {
                    messageStack.Children.Add(new TextBlock("[Down] To Stomp"));
                }
            
                Popup p = new Popup(messageStack, PixGame.Instance.GetImage("PopupBox"),
                    new DialogInput { ButtonName = "ContinueOrBack", Text = "Continue", CloseOnInput = true }
                );
                // Closing goes through InGameState's ClosePopup, as this popup is built here
                // instead of by ShowPopup(String).
                p.CloseAction = InGameState.Instance.ClosePopup;
                InGameState.Instance.ShowPopup(p);
            }

            InGameState.Instance.Player.CanStomp = true;
        }

        public override void ReActivate()
        {
            Activate();
        }
             
    }
}
