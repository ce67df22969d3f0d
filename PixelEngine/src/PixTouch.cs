/*
 * Converts a Unity touch into an engine touch: the phase becomes an EPixTouchState, the position
 * is scaled into game units with Y flipped, and the finger id becomes TouchID.
 */
using UnityEngine;
using Microsoft.Xna.Framework;
using Vector2 = Microsoft.Xna.Framework.Vector2;
namespace PixelEngine
{
    public struct PixTouch
    {
		public Vector2 Position;
		public EPixTouchState TouchState;
		public int TouchID;

        public static PixTouch FromUnityTouch(Touch unityTouch)
        {
            // A Canceled phase, or any phase not listed below, leaves the state Invalid.
            EPixTouchState touchState = EPixTouchState.Invalid;
            switch (unityTouch.phase)
            {
                case TouchPhase.Began:
                    touchState = EPixTouchState.Pressed;
                    break;
                case TouchPhase.Canceled:
                    touchState = EPixTouchState.Invalid;
                    break;
                case TouchPhase.Ended:
                    touchState = EPixTouchState.Released;
                    break;
                case TouchPhase.Moved:
                    touchState = EPixTouchState.Moved;
                    break;
                case TouchPhase.Stationary:
                    touchState = EPixTouchState.Held;
                    break;
            }

            // Both coordinates are divided by ScreenScale, and the scaled Y is then subtracted
            // from ScreenHeight because Unity measures touch Y upward from the bottom. For
            // example, with scale 2, height 480 and raw y 100, the result is 480 - 50 = 430.
            Vector2 position = new Vector2((unityTouch.position.x / PixGameBase.ScreenScale), 
                                           (PixGame.Instance.ScreenHeight - unityTouch.position.y / PixGameBase.ScreenScale));
            return new PixTouch
            {
                Position = position,
                TouchState =touchState, 
                TouchID = unityTouch.fingerId
            };
        }
    }
}
