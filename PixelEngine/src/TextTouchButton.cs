/*
 * A bordered touch button whose content is a centred, padded TextBlock. The block is built inside
 * the base-constructor call and handed to the base, which places it as the Child of a NinePatch
 * that is the button's Child. The constructor then caches it, and every property forwards to that
 * cached block. The one-argument constructor uses the name as the label. The initialiser sets Text
 * before the font can be chosen, so the block is measured with its default font until Font or
 * SizeToText is assigned.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace PixelEngine
{
    public class TextTouchButton : BorderedTouchButton
    {
        /// <summary>
        /// These are read only when a button is constructed, so changing them affects later buttons
        /// only.
        /// </summary>
        public static float DefaultTextHorizontalPadding = 20;
        public static float DefaultTextVerticalPadding = 20;

        private TextBlock textBlock;

        public string Text
        {
            get
            {
                return textBlock.Text;
            }
            set
            {
                textBlock.Text = value;
            }
        }

        public string SizeToText
        {
            get
            {
                return textBlock.SizeToText;
            }
            set
            {
                textBlock.SizeToText = value;
            }
        }

        public PixFont Font
        {
            get
            {
                return textBlock.Font;
            }
            set
            {
                textBlock.Font = value;
            }
        }

        public PixColor TextColor
        {
            get
            {
                return textBlock.TextColor;
            }
            set
            {
                textBlock.TextColor = value;
            }
        }

        public float TextHorizontalPadding
        {
            get
            {
                return textBlock.HorizontalPadding;
            }
            set
            {
                textBlock.HorizontalPadding = value;
            }
        }

        public float TextVerticalPadding
        {
            get
            {
                return textBlock.VerticalPadding;
            }
            set
            {
                textBlock.VerticalPadding = value;
            }
        }

        /// <summary>
        /// The button name doubles as its visible text.
        /// </summary>
        public TextTouchButton(
            string name)
            : this(name, name)
        {
        }

        public TextTouchButton(
            string name,
            string text)
            : base(
                name,
                new TextBlock
                {
                    Text = text,
                    HorizontalPadding = DefaultTextHorizontalPadding,
                    HorizontalAlignment = EHorizontalAlignment.Center,
                    VerticalPadding = DefaultTextVerticalPadding,
                    VerticalAlignment = EVerticalAlignment.Center
                })
        {
            // The block cannot be stored in a field inside the base-constructor arguments, so it
            // is fetched back from the NinePatch once the base has run.
            textBlock = (TextBlock)((NinePatch)Child).Child;
        }
    }
}
