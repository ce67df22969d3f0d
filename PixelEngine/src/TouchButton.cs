/*
 * A button that learns of touches frame by frame. HandleTouch sets Pressed for each touch frame,
 * and DrawContents copies it into lastPressed and clears it, so a press lasts only while touches
 * keep arriving. PressAction fires on a touch's Pressed state. ReleaseAction fires on Released
 * only if the button was pressed at the last draw and the touch began on it. While touched, the
 * name is registered with the input manager every frame so other code can poll it.
 */
using System;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// Similar to a SimpleButton, but supports touch input
    /// instead of mouse input.
    /// </summary>
    public class TouchButton : UIElementWrapper
    {
        public string Name { get; set; }
        public bool Pressed { get; private set; }
        public Action PressAction { get; set; }
        public Action ReleaseAction { get; set; }
        /// <summary>
        /// The handlers return the opposite of this, so by default they consume the event and
        /// ListUIElement offers it to no other child.
        /// </summary>
        public bool AllowMultiTouch { get; set; }

        public TouchButton(string name)
            : base()
        {
            this.Name = name;
            AllowMultiTouch = false;
        }

        private bool lastPressed = false;
        /// <summary>
        /// Set only when a touch begins in the Pressed state, and cleared at a draw after a frame
        /// with no touch. A finger that slides on through Moved or Held therefore never fires
        /// ReleaseAction.
        /// </summary>
        protected bool gotInitialPress = false;

        public override bool HandleTouch(PixTouch touch)
        {
            //detect when the touch occurs and when it's released
            if (touch.TouchState == EPixTouchState.Pressed
                || touch.TouchState == EPixTouchState.Moved
                || touch.TouchState == EPixTouchState.Held)
            {
                // Runs on every touch frame, so the name is registered again each frame.
                // WasClicked runs only on the first frame.
                Touched();
                this.Pressed = true;
                if (touch.TouchState == EPixTouchState.Pressed)
                {
                    gotInitialPress = true;
                    WasClicked();
                }
            }
            else if (touch.TouchState == EPixTouchState.Released)
            {
                if (lastPressed && gotInitialPress)
                    WasReleased();
            }

            return !this.AllowMultiTouch;
        }

        public override bool HandleGesture(PixGesture gesture)
        {
            return !this.AllowMultiTouch;
        }

        protected virtual void Touched()
        {
            // With a null name the button registers nothing.
            if (Name != null)
                PixGameBase.InputManager.AddPressed(Name);
        }

        protected virtual void WasClicked()
        {
            if (PressAction != null)
                PressAction();
        }

        protected virtual void WasReleased()
        {
            if (ReleaseAction != null)
                ReleaseAction();
        }

        protected virtual void PressedChanged()
        {

        }

        protected override void DrawContents()
        {
            // Runs before the base draw so a changed image shows this frame. For example: frame 1
            // Pressed sets Pressed and gotInitialPress, and the draw then sets lastPressed and
            // clears Pressed. Frame 2 Released fires WasReleased, and the draw calls
            // PressedChanged and clears gotInitialPress.
            if (Pressed != lastPressed)
                PressedChanged();
            base.DrawContents();
            lastPressed = Pressed;
            Pressed = false;
            if (!lastPressed)
                gotInitialPress = false;
        }
    }
}
