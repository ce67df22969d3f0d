/*
 * Holds one gesture: its type, a position and a delta vector.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public struct PixGesture
    {
        public EPixGestureType GestureType;
        public Vector2 Position;
        public Vector2 Delta;
    }
}
