using System;

namespace PixelEngine
{
    /// <summary>
    /// Text that takes part in collisions.
    /// </summary>
    public class PixCollidableText : PixCollidableObject
    {
        /// <summary>
        /// The font, text scale and line height that every collidable text is drawn with.
        /// </summary>
        protected static PixFont font;
        protected static float scale;
        protected static int lineHeight;

        public static void SetFont(PixFont font, float scale, int lineHeight)
        {
            PixCollidableText.font = font;
            PixCollidableText.scale = scale;
            PixCollidableText.lineHeight = lineHeight;
        }//End method SetFont
    }//End class PixCollidableText
}
