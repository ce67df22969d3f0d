/*
 * A bordered touch button whose content is a centred, padded ImageElement. The image element is
 * built inside the base-constructor call and handed to the base, which places it as the Child of a
 * NinePatch that is the button's Child. Image and Color walk that chain on every access. The
 * padding properties use the reference cached by the constructor. The static defaults are read
 * when each button is built, so changing them affects only buttons created later.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace PixelEngine
{
    public class ImageTouchButton : BorderedTouchButton
    {
        /// <summary>
        /// These defaults are applied only at construction time. Changing them afterwards does not
        /// resize existing buttons.
        /// </summary>
        public static float DefaultImageHorizontalPadding = 20;
        public static float DefaultImageVerticalPadding = 20;
        private ImageElement imageElement;

        public PixImage Image
        {
            get
            {
                // The NinePatch cast throws InvalidCastException if Child is something else. The
                // as-cast yields null, so a different grandchild fails at the Image access.
                return
                    (((NinePatch)Child).Child as ImageElement)
                    .Image;
            }
            set
            {
                (
                    ((NinePatch)Child).Child as ImageElement)
                    .Image = value;
            }
        }

        public PixColor Color
        {
            get
            {
                return
                    (((NinePatch)Child).Child as ImageElement)
                    .Color;
            }
            set
            {
                (
                    ((NinePatch)Child).Child as ImageElement)
                    .Color = value;
            }
        }

        public float ImageHorizontalPadding
        {
            get
            {
                return imageElement.HorizontalPadding;
            }
            set
            {
                imageElement.HorizontalPadding = value;
            }
        }

        public float ImageVerticalPadding
        {
            get
            {
                return imageElement.VerticalPadding;
            }
            set
            {
                imageElement.VerticalPadding = value;
            }
        }

        /// <summary>
        /// The image is looked up by name through the game before the other constructor runs.
        /// </summary>
        public ImageTouchButton(
            string name,
            string imageName)
            : this(name, PixGame.Instance.GetImage(imageName))
        {
        }

        public ImageTouchButton(
            string name,
            PixImage image)
            : base(
                name,
                new ImageElement
                {
                    Image = image,
                    HorizontalPadding = DefaultImageHorizontalPadding,
                    HorizontalAlignment = EHorizontalAlignment.Center,
                    VerticalPadding = DefaultImageVerticalPadding,
                    VerticalAlignment = EVerticalAlignment.Center
                })
        {
            // The element cannot be stored in a field inside the base-constructor arguments, so it
            // is fetched back from the tree once the base has run.
            imageElement = (ImageElement)((NinePatch)Child).Child;
        }
    }
}
