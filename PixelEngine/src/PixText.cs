using System;
using System.Text;
namespace PixelEngine
{
    /// <summary>
    /// Represents text that persists in the game world. 
    /// For an easier way to draw text, see <see cref="PixScene.DrawText"/>.
    /// </summary>
    public class PixText : PixCollidableObject
    {
        private StringBuilder stringBuilder;
        private PixFont font;
        private PixColor color = PixColor.White;
        private bool drawAbsolute = false;
        public float Depth = 0.5f;
        private float scale = 1;
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        public PixFont Font
        {
            get
            {
                return font;
            }
            set
            {
                this.font = value;
                UpdateSize();
            }
        }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        public PixColor Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }
        /// <summary>
        /// Gets or sets the scale.
        /// </summary>
        public float Scale
        {
            get
            {
                return scale;
            }
            set
            {
                scale = value;
                UpdateSize();
            }
        }

        /// <summary>
        /// Gets or sets the text.
		/// Setting this could allocate more memory, use the other members to preserve memory when possible.
        /// </summary>
        public string Text
        {
            get
            {
                return stringBuilder.ToString();
            }
            set
            {
                Clear();
                stringBuilder.Append(value);
                UpdateSize();
            }
        }

        /// <summary>
        /// Gets or sets whether or not the text will draw absolute
        /// </summary>
        public bool DrawAbsolute
        {
            get
            {
                return drawAbsolute;
            }
            set
            {
                drawAbsolute = value;
            }
        }

        /// <summary>
        /// Gets the length of the text, in UTF16 chars.
        /// </summary>
        public int Length
        {
            get
            {
                return stringBuilder.Length;
            }
        }

        /// <summary>
        /// New empty text using the default font.
        /// </summary>
        public PixText()
        {
            stringBuilder = new StringBuilder();
            this.font = PixGame.Instance.DefaultFont;
            this.Visible = true;
        }

        /// <summary>
        /// New text using the default font and initialized with text.
        /// </summary>
        /// <param name="text">The initial text</param>
        public PixText(string text)
            : this()
        {
            stringBuilder.Append(text);
            UpdateSize();
        }

        /// <summary>
        /// Clears the text contents.
        /// </summary>
        public void Clear()
        {
            // Width and height are zeroed here directly because Clear does not call UpdateSize.
            width = height = 0;
            stringBuilder.Remove(0, stringBuilder.Length);
        }

        /// <summary>
        /// Appends to the text.
        /// </summary>
        /// <param name="text">The text to append</param>
        public void Append(string text)
        {
            stringBuilder.Append(text);
            UpdateSize();
        }

        /// <summary>
        /// Appends a char.
        /// </summary>
        /// <param name="c">The char to append</param>
        public void Append(char c)
        {
            stringBuilder.Append(c);
            UpdateSize();
        }

        /// <summary>
        /// Appends a number but replaces that data for the next call (zero alloc).
        /// </summary>
        /// <param name="number">The number to append.</param>
        public void Append(int number)
        {
            PixUtil.AppendNumber(stringBuilder, number);
            UpdateSize();
        }

        /// <summary>
        /// Appends a number but replaces that data for the next call (zero alloc).
        /// </summary>
        /// <param name="number">The number to append</param>
        /// <param name="minDigits">At least this amount of printed digits will be appended</param>
        public void Append(int number, int minDigits)
        {
            PixUtil.AppendNumber(stringBuilder, number, minDigits);
            UpdateSize();
        }

        /// <summary>
        /// Appends a number but replaces that data for the next call (zero alloc).
        /// </summary>
        /// <param name="number">The number to append</param>
        /// <param name="sigDigits">The amount of numbers after the decimal to append</param>
        public void Append(float number, int sigDigits)
        {
            // A negative number is written as its sign and then its size. For example, -1.25 with
            // 2 digits becomes "-1.25". Another example: 3.14159 with 2 digits becomes "3.14".
            if (number < 0)
            {
                stringBuilder.Append('-');
                number = -number;
            }
            int whole = (int)Math.Floor(number);
            PixUtil.AppendNumber(stringBuilder, whole);
            stringBuilder.Append('.');
            // A negative sigDigits is treated as 0, which still appends the '.' and a zero
            // fraction.
            int digits = Math.Max(sigDigits, 0);
            PixUtil.AppendNumber(stringBuilder, (int)Math.Floor((number - whole) * Math.Pow(10, digits)), digits);
            UpdateSize();
        }

        /// <summary>
        /// If the font is null, the previous width and height are kept.
        /// </summary>
        private void UpdateSize()
        {
            if (font != null)
            {
                font.MeasureString(stringBuilder, scale, out width, out height);
            }
        }

        /// <summary>
        /// Draws the text into the current scene, if it is visible.
        /// </summary>
        public override void Draw()
        {
            if (!Visible)
                return;
            if (drawAbsolute)
            {
                scene.DrawTextAbsolute(stringBuilder, font, this.X, this.Y, Depth, color, scale);
            }
            else
            {
                scene.DrawText(stringBuilder, font, this.X, this.Y, Depth, color, scale);
            }
        }
    }
}
