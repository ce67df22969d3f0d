/*
 * Builds an InputDialog framed by the game's PopupOutlineNinePatch image, with the given text as
 * its body and each input added in order.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class Popup : InputDialog
    {
        public Popup(string bodyText, params DialogInput[] inputs)
            : base(PixGame.Instance.GetImage("PopupOutlineNinePatch"), new TextBlock(bodyText))
        {
            foreach (DialogInput input in inputs)
            {
                AddInput(input);
            }
        }
    }
}
