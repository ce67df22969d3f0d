using System;

namespace PixelEngine
{
    /// <summary>
    /// One row of an options menu: the label on the left, taking the spare width, and the value
    /// stack on the right. Subclasses put their value controls into valueStack.
    /// </summary>
    public class OptionsMenuItem : HorizontalStack
    {
        private static PixFont font;
        /// <summary>
        /// The font of labels and values; the game's default font unless one is set.
        /// </summary>
        public static PixFont Font
        {
            get
            {
                if (font == null)
                    return PixGame.Instance.DefaultFont;
                return font;
            }
            set { font = value; }
        }

        private static PixColor textColor = PixColor.White;
        public static PixColor TextColor
        {
            get { return textColor; }
            set { textColor = value; }
        }

        /// <summary>
        /// Colour of the selected row's label, the same highlight GameMenu uses.
        /// </summary>
        private static readonly PixColor SelectedColor = new PixColor(255, 255, 100, 255);

        private TextBlock label;
        protected HorizontalStack valueStack;
        protected OptionsMenuValueText valueText;

        /// <summary>
        /// A touchable value becomes a button that sends MenuSelect. Such rows (Action, Boolean,
        /// Enumeration) are left without the value text here; the subclass adds it if it shows a
        /// value. Other rows (Integer, Percent) get the value text now and put their buttons
        /// around it.
        /// </summary>
        public OptionsMenuItem(string name, bool valueIsTouchable)
        {
            VerticalPadding = PixGame.PixelScale;

            label = new TextBlock();
            label.Font = Font;
            label.Text = name;
            label.TextColor = TextColor;
            label.VerticalAlignment = EVerticalAlignment.Center;
            label.Greedy = true;
            Children.Add(label);

            valueStack = new HorizontalStack();
            valueStack.HorizontalAlignment = EHorizontalAlignment.Right;
            valueStack.VerticalAlignment = EVerticalAlignment.Center;
            Children.Add(valueStack);

            valueText = new OptionsMenuValueText(valueIsTouchable);
            // Centred in the row like the buttons beside it; its text is only as tall as a line.
            valueText.VerticalAlignment = EVerticalAlignment.Center;
            if (!valueIsTouchable)
            {
                valueStack.Children.Add(valueText);
            }
        }//End constructor

        private bool selected;
        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                label.TextColor = selected ? SelectedColor : TextColor;
            }
        }

        public OptionsMenuValueText ValueText
        {
            get { return valueText; }
        }

        /// <summary>
        /// Refreshes the shown value from the bound property; OptionsMenu calls it on every item.
        /// </summary>
        public virtual void UpdateBinding()
        {
        }//End method UpdateBinding
    }//End class OptionsMenuItem
}
