using System;
using System.Text;

namespace PixelEngine
{
    public class PixFont
    {
        public float Spacing { get; set; }
        public float LineSpacing { get; set; }
        public void MeasureString(StringBuilder text, out float width, out float height) { throw new NotImplementedException(); }
        public void MeasureString(StringBuilder text, float scale, out float width, out float height) { throw new NotImplementedException(); }
        public void DrawString(StringBuilder text, int x, int y, float depth, PixColor color, float scale) { throw new NotImplementedException(); }
        public void DrawString(StringBuilder text, int x, int maxX, int y, float depth, PixColor color, float scale) { throw new NotImplementedException(); }
    }//End class PixFont
}
