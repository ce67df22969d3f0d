/*
 * Wraps a child and draws a fixed image at the content's top-left corner, tinted by Color at the
 * ID depth, before the base draws the child. The content size is the image's pixel size, and
 * layout alpha is not applied to the tint.
 */
namespace PixelEngine
{
    public class ImageWrapper : UIElementWrapper
    {
        PixImage image;
        Microsoft.Xna.Framework.Rectangle drawRectangle;
        public PixColor Color { get; set; }

        public ImageWrapper(PixImage image)
        {
            this.image = image;
            Color = PixColor.White;
        }

        protected override void GetContentSize(out float width, out float height)
        {
            width = image.Width;
            height = image.Height;
        }

        protected override void DrawContents()
        {
            float depth = ID;

            PixGame.Instance.Scene.DrawImageAbsolute(
                image,
                ContentLayout.Offset.X,
                ContentLayout.Offset.Y,
                depth,
                Color);

            base.DrawContents();
        }
    }
}
