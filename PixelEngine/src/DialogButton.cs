/*
 * A TextTouchButton that passes its name and text straight to the base constructor and adds
 * nothing.
 */
namespace PixelEngine
{
    public class DialogButton : TextTouchButton
    {
        public DialogButton(string buttonName, string text) : base(buttonName, text) { }
    }//End class DialogButton
}
