/*
 * A D-pad touch button that draws a faint image and can turn a tap into a pressed input action.
 * The image's alpha reflects whether the button is pressed.
 */
using PixelEngine;

namespace Ascent
{
    //Supports taps and holds
    public class DPadTouchButton : TouchButton
    {
        ImageElement image;

        public override bool HandleGesture(PixGesture gesture)
        {
            // A tap is consumed only when TapAction is set. Holds and other gestures fall through
            // to the base TouchButton.
            if (!string.IsNullOrEmpty(TapAction) && gesture.GestureType == EPixGestureType.Tap)
            {
                PixGameBase.InputManager.AddPressed(TapAction);
                return true;
            }

            return base.HandleGesture(gesture);
        }

        string tapAction;
        public string TapAction
        {
            get { return tapAction; }
            set { tapAction = value; }
        }

        public float HorizontalPadding
        {
            set
            {
                // The padding setters write to Child, so they rely on the constructor having
                // already assigned the image as Child.
                Child.HorizontalPadding = value;
            }
        }

        public float VerticalPadding
        {
            set
            {
                Child.VerticalPadding = value;
            }
        }

        public DPadTouchButton(string name, string imageName)
            : base(name)
        {
            image = new ImageElement(imageName)
            {
                HorizontalAlignment = EHorizontalAlignment.Right,
                VerticalAlignment = EVerticalAlignment.Bottom,
                Scale = DPad.Scale
            };

            Child = image;
            AllowMultiTouch = true;

            // This is called once here so the image starts at the idle alpha before any press
            // happens.
            PressedChanged();
        }

        protected override void PressedChanged()
        {
            image.Alpha = Pressed ? 0.5f : 0.25f;
        }
    }
}
