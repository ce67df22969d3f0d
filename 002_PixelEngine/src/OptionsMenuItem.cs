using System;

namespace PixelEngine
{
    public class OptionsMenuItem : UIElement
    {
        public static PixFont Font { get; set; }
        public static PixColor TextColor { get; set; }
        protected HorizontalStack valueStack;
        protected OptionsMenuValueText valueText;

        public OptionsMenuItem(string name, bool valueIsTouchable) { }
        public bool Selected { get; set; }
        public OptionsMenuValueText ValueText { get { return valueText; } }
        public virtual void UpdateBinding() { }
    }//End class OptionsMenuItem
}
