/*
 * Displays a string through a PixText it owns, drawn at an absolute position at the element's ID
 * depth. The reported content size comes from textWidth and textHeight, which CalculateTextSize
 * fills in one of two ways. If a SizeToText sample is set, it measures the sample with the font.
 * Otherwise it copies the PixText's own width and height. While a sample is set, changing Text
 * does not re-measure, so the element's size stays fixed while its text varies. Layout updates
 * move the PixText to the content offset and re-apply the colour, with its alpha scaled by the
 * layout alpha.
 */
#region Using Statements

using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

#endregion

namespace PixelEngine
{
    public class TextBlock : UIElement
    {
        protected PixText text;
        /// <summary>
        /// Null means the size follows the current text rather than a sample.
        /// </summary>
        protected string sizeToText;
        protected float textWidth;
        protected float textHeight;

        #region Properties

        public string Text
        {
            get
            {
                return text.Text;
            }
            set
            {
                text.Text = value;

                // With a sample set, the measured size is left unchanged.
                if (sizeToText == null)
                    CalculateTextSize();
            }
        }

        public PixText PixText
        {
            get
            {
                return text;
            }
        }

        public string SizeToText
        {
            get
            {
                return sizeToText;
            }
            set
            {
                // Setting this back to null makes CalculateTextSize measure the current text
                // instead.
                sizeToText = value;

                // A sample uses Font, so a font must be assigned before SizeToText is set.
                CalculateTextSize();
            }
        }

        protected PixColor baseColor = PixColor.White;
        public PixColor TextColor
        {
            get
            {
                return baseColor;
            }
            set
            {
                baseColor = value;

                // UpdateTextColor also moves the text to the content offset, so a colour change
                // re-applies the position too.
                UpdateTextColor();
            }
        }

        public PixFont Font
        {
            get
            {
                return text.Font;
            }
            set
            {
                text.Font = value;

                // While SizeToText is set, CalculateTextSize measures the sample in the new font.
                CalculateTextSize();
            }
        }

        public float FontScale
        {
            get
            {
                return text.Scale;
            }
            set
            {
                // With a sample set, CalculateTextSize calls Font.MeasureString, which is not
                // given the scale.
                text.Scale = value;

                CalculateTextSize();
            }
        }

        #endregion

        public TextBlock()
        {
            text = new PixText();
            text.DrawAbsolute = true;
            text.SetScene(PixGame.Instance.Scene);
            text.Depth = ID;
        }

        /// <summary>
        /// The text is measured with whatever font the new PixText starts with. Assigning Font
        /// later measures it again.
        /// </summary>
        public TextBlock(string text) :
            this()
        {
            this.text.Text = text;
            CalculateTextSize();
        }

        public override void UpdateContentLayout()
        {
            base.UpdateContentLayout();

            UpdateTextColor();
        }

        private void UpdateTextColor()
        {
            // Only the layout alpha is applied, not this element's own alpha. For example, A = 255
            // at layout alpha 0.5 gives (int)127.5 = 127.
            text.Color = new PixColor(
                baseColor.R,
                baseColor.G,
                baseColor.B,
                (int)(baseColor.A * ContentLayout.Alpha));

            text.X = ContentLayout.Offset.X;
            text.Y = ContentLayout.Offset.Y;
        }

        protected override void DrawContents()
        {
            // Drawn unconditionally, even when the text is empty.
            text.Draw();
        }

        protected override void GetContentSize(out float width, out float height)
        {
            width = textWidth;
            height = textHeight;
        }

        /// <summary>
        /// This is public so callers can re-measure after changing the PixText directly.
        /// </summary>
        public void CalculateTextSize()
        {
            if (SizeToText != null)
            {
                Font.MeasureString(new StringBuilder(SizeToText), out textWidth, out textHeight);
            }
            else
            {
                textWidth = text.Width;
                textHeight = text.Height;
            }
        }
    }
}
