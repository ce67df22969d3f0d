/*
 * Pairs a texture region with its screen rectangle; NinePatch keeps nine of these and draws each
 * one.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public struct NinePatchRectangle
    {
        public Rectangle Source;
        public Rectangle Destination;
    }
}
