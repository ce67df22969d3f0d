using System;
using System.Text;

namespace PixelEngine
{
    /// <summary>
    /// A fixed-width bitmap font read from one row of equal glyph cells for ASCII 32..126.
    /// A glyph advances by the cell width plus Spacing; a line advances by the cell height plus
    /// LineSpacing. Text is drawn at absolute screen positions.
    /// </summary>
    public class PixFont
    {
        private const int FirstChar = 32;
        private const int LastChar = 126;

        private PixImage[] glyphs;
        private int cellWidth;
        private int cellHeight;

        private float spacing = 0;
        public float Spacing
        {
            get { return spacing; }
            set { spacing = value; }
        }

        private float lineSpacing;
        public float LineSpacing
        {
            get { return lineSpacing; }
            set { lineSpacing = value; }
        }

        /// <summary>
        /// The sheet holds the 95 glyphs left to right, so a cell is the sheet width / 95 wide and
        /// the sheet height high.
        /// </summary>
        public PixFont(PixImage glyphSheet)
        {
            int count = LastChar - FirstChar + 1;
            cellWidth = glyphSheet.Width / count;
            cellHeight = glyphSheet.Height;
            lineSpacing = cellHeight;

            glyphs = new PixImage[count];
            for (int i = 0; i < count; i++)
            {
                PixImage glyph = new PixImage(glyphSheet);
                glyph.XOffset = glyphSheet.XOffset + i * cellWidth;
                glyph.YOffset = glyphSheet.YOffset;
                glyph.Width = cellWidth;
                glyph.Height = cellHeight;
                glyphs[i] = glyph;
            }
        }//End constructor

        private float GlyphAdvance
        {
            get { return cellWidth + spacing; }
        }

        private float LineAdvance
        {
            get { return cellHeight + lineSpacing; }
        }

        public void MeasureString(StringBuilder text, out float width, out float height)
        {
            MeasureString(text, 1f, out width, out height);
        }//End method MeasureString

        /// <summary>
        /// Width is the longest line; height is one cell for the first line plus one line advance
        /// for each further line. Empty text measures 0 by 0.
        /// </summary>
        public void MeasureString(StringBuilder text, float scale, out float width, out float height)
        {
            width = 0;
            height = 0;
            if (text == null || text.Length == 0)
                return;

            int lineLength = 0;
            int longestLine = 0;
            int lines = 1;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\n')
                {
                    lines++;
                    lineLength = 0;
                }
                else
                {
                    lineLength++;
                    if (lineLength > longestLine)
                        longestLine = lineLength;
                }
            }

            width = longestLine * GlyphAdvance * scale;
            height = (cellHeight + (lines - 1) * LineAdvance) * scale;
        }//End method MeasureString

        public void DrawString(StringBuilder text, int x, int y, float depth, PixColor color, float scale)
        {
            float cursorX = x;
            float cursorY = y;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\n')
                {
                    cursorX = x;
                    cursorY += LineAdvance * scale;
                }
                else
                {
                    DrawChar(c, cursorX, cursorY, depth, color, scale);
                    cursorX += GlyphAdvance * scale;
                }
            }
        }//End method DrawString

        /// <summary>
        /// Wraps before a word that would pass maxX, unless the word starts the line; a word longer
        /// than the line runs past maxX.
        /// </summary>
        public void DrawString(StringBuilder text, int x, int maxX, int y, float depth, PixColor color, float scale)
        {
            float advance = GlyphAdvance * scale;
            float cursorX = x;
            float cursorY = y;
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (c == '\n')
                {
                    cursorX = x;
                    cursorY += LineAdvance * scale;
                    i++;
                }
                else if (c == ' ')
                {
                    cursorX += advance;
                    i++;
                }
                else
                {
                    int end = i;
                    while (end < text.Length && text[end] != ' ' && text[end] != '\n')
                        end++;

                    if (cursorX > x && cursorX + (end - i) * advance > maxX)
                    {
                        cursorX = x;
                        cursorY += LineAdvance * scale;
                    }

                    for (; i < end; i++)
                    {
                        DrawChar(text[i], cursorX, cursorY, depth, color, scale);
                        cursorX += advance;
                    }
                }
            }
        }//End method DrawString

        /// <summary>
        /// Space and characters outside the sheet draw nothing; the caller still advances.
        /// </summary>
        private void DrawChar(char c, float x, float y, float depth, PixColor color, float scale)
        {
            if (c <= FirstChar || c > LastChar)
                return;

            PixGame.Instance.Scene.DrawImageAbsolute(glyphs[c - FirstChar], x, y, depth, color, scale);
        }//End method DrawChar
    }//End class PixFont
}
