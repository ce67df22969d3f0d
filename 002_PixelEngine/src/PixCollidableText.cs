using System;

namespace PixelEngine
{
    public class PixCollidableText : PixCollidableObject
    {
        public static void SetFont(PixFont font, float scale, int lineHeight) { throw new NotImplementedException(); }
    }//End class PixCollidableText
}
