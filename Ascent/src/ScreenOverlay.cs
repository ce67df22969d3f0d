/*
 * A touch layer that lets one finger drag the in-game camera. The first pressing touch is captured
 * and its ID remembered. Later Move gestures offset the camera by the negated delta. Releasing or
 * cancelling that touch ends the drag. Outside active play, or while the player is disabled, input
 * falls through to the base class.
 */
using PixelEngine;

namespace Ascent
{
    public class ScreenOverlay : UIElement
    {
        /// <summary>
        /// The ID of the captured touch, meaningful only while havePress is true.
        /// </summary>
        private int touchID;
        bool havePress = false;

        public override bool HandleGesture(PixGesture gesture)
        {
            if (!InGameState.Instance.InGame || !InGameState.Instance.Player.Enabled)
                return false;
            if (havePress && gesture.GestureType == EPixGestureType.Move)
            {
                InGameState.Instance.OffsetCamera(-gesture.Delta.X, -gesture.Delta.Y);
                return true;
            }

            return base.HandleGesture(gesture);
        }

        public override bool HandleTouch(PixelEngine.PixTouch touch)
        {
            if (!InGameState.Instance.InGame || !InGameState.Instance.Player.Enabled)
                return base.HandleTouch(touch);

            // if touch.TouchID != touchID and we have an existing press, then let the base class handle this
            if (havePress && touch.TouchID != touchID)
            {
                return base.HandleTouch(touch);
            }

            switch (touch.TouchState)
            {
                case EPixTouchState.TouchPressed:
                case EPixTouchState.TouchMoved:
                    // A Pressed or Moved event without a current press starts one, so a drag that
                    // begins mid-move is still captured. ForceCameraOffset is set on every event
                    // while the press is held.
                    if (!havePress)
                    {
                        Capture(touch);
                    }
                    if (havePress)
                    {
                        InGameState.Instance.ForceCameraOffset = true;
                        return true;
                    }
                    break;
                case EPixTouchState.TouchCanceled:
                case EPixTouchState.TouchReleased:
                    if (havePress)
                    {
                        ReleaseTouch();
                    }
                    havePress = false;
                    break;
                case EPixTouchState.TouchDown:
                    Capture(touch);
                    break;
            }

            // touches are captured by default for this element
            return true;
        }

        /// <summary>
        /// Records the touch both locally and through the engine's capture, then marks the press as
        /// active.
        /// </summary>
        private void Capture(PixTouch touch)
        {
            touchID = touch.TouchID;
            CaptureTouch(touch.TouchID);
            havePress = true;
        }
    }
}
