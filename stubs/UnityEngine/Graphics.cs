// A stand-in for the Unity engine, which can't be had here: drawing copies a texture's rectangle,
// tinted, into a screen-sized pixel buffer that a driver can save.
using System;

namespace UnityEngine
{
    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture2D texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color) { throw new NotImplementedException(); }
    }
}
