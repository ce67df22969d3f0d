/*
 * A dialog whose body is either text wrapped in a TextBlock or any given element, framed by a
 * nine-patch image. The text form can default to the "PopupBox" image. Each given input is added
 * in argument order.
 */
using PixelEngine;

using Microsoft.Xna.Framework;

namespace Ascent
{
    public class Popup : InputDialog
    {
        public Popup(string bodyText, params DialogInput[] inputs)
            : this(bodyText, PixGame.Instance.GetImage("PopupBox"), inputs)
        {
        }

        public Popup(string bodyText, PixImage ninePatchImage, params DialogInput[] inputs)
            : base(ninePatchImage, new TextBlock(bodyText))
        {
            foreach (DialogInput input in inputs)
            {
                AddInput(input);
            }
        }

        public Popup(UIElement bodyElement, PixImage ninePatchImage, params DialogInput[] inputs)
            : base(ninePatchImage, bodyElement)
        {
            foreach (DialogInput input in inputs)
            {
                AddInput(input);
            }
        }
    }
}
