using System;

namespace PixelEngine
{
    /// <summary>
    /// Text that takes part in collisions. The game sets the font, text scale and line height
    /// that all such texts share.
    /// </summary>
    public class PixCollidableText : PixCollidableObject
    {
        private static PixFont font;
        private static float scale = 1f;
        private static int lineHeight;

        public static PixFont Font
        {
            get { return font; }
        }

        public static float Scale
        {
            get { return scale; }
        }

        public static int LineHeight
        {
            get { return lineHeight; }
        }

        public static void SetFont(PixFont font, float scale, int lineHeight)
        {
            PixCollidableText.font = font;
            PixCollidableText.scale = scale;
            PixCollidableText.lineHeight = lineHeight;
        }//End method SetFont
    }//End class PixCollidableText
}
