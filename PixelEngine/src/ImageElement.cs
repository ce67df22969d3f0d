/*
 * Shows one image through a PixDrawable it owns, drawn at an absolute screen position at the
 * element's ID depth. Layout updates copy the content offset into the drawable and recompute its
 * colour. The Alpha and Color setters also recompute the colour. UpdateColor keeps the RGB of
 * Color but always replaces its alpha with the combined layout and element alpha. The reported
 * content size is the drawable's width and height.
 */
using Microsoft.Xna.Framework.Input.Touch;

namespace PixelEngine
{
    public class ImageElement : UIElement
    {
        PixDrawable drawable;
        PixColor color = PixColor.White;

        float zOffset = 0f;

        #region Properties

        public float Scale
        {
            get { return drawable.Scale; }
            set { drawable.Scale = value; }
        }

        public PixImage Image
        {
            get { return drawable.Image; }
            set 
            { 
                drawable.Image = value;
                // Re-running layout pushes the current position and colour into the drawable after
                // the image is swapped.
                UpdateContentLayout();
            }
        }

        public Microsoft.Xna.Framework.Rectangle SourceRectangle
        {
            get { return drawable.SrcRectangle; }
            set { drawable.SrcRectangle = value; }
        }

        public override float Alpha
        {
            get
            {
                return base.Alpha;
            }
            set
            {
                base.Alpha = value;
                UpdateColor();
            }
        }
        public PixColor Color
        {
            get
            {
                return color;
            }
            set 
            {
                color = value;
                UpdateColor();
            }
        }

        public float ZOffset
        {
            get { return zOffset; }
            set { zOffset = value; }
        }

        #endregion

        /// <summary>
        /// The drawable is bound to the game's scene, and its depth comes from the element ID, so
        /// draw order follows ID.
        /// </summary>
        public ImageElement()
        {
            drawable = new PixDrawable();
            drawable.DrawAbsolute = true;
            drawable.SetScene(PixGame.Instance.Scene);
            drawable.Depth = ID;
        }

        public ImageElement(
            PixImage image,
            PixColor color) :
            this()
        {
            drawable.Image = image;
            // Only the field is set here. The drawable's colour is filled in at the next
            // UpdateColor, which layout triggers.
            this.color = color;
        }

        public ImageElement(PixImage image) :
            this(image, PixColor.White)
        { }

        public ImageElement(string imageName, PixColor color) :
            this(PixGame.Instance.GetImage(imageName), color)
        { }

        public ImageElement(string imageName) :
            this(imageName, PixColor.White)
        { }

        public override void UpdateContentLayout()
        {
            base.UpdateContentLayout();
            
            drawable.X = ContentLayout.Offset.X;
            drawable.Y = ContentLayout.Offset.Y;

            UpdateColor();
        }

        private void UpdateColor()
        {
            // The alpha channel of color is ignored. Example: layout alpha 0.5 and own alpha 1
            // gives (int)(0.5 * 255) = 127.
            drawable.Color = new PixColor(
                color.R,
                color.G,
                color.B,
                (int)((ContentLayout.Alpha * alpha) * 255));
        }

        protected override void DrawContents()
        {
            // An element without an image draws nothing but still reports the drawable's size.
            if (drawable.Image != null)
            {
                drawable.Draw();
            }
        }

        protected override void GetContentSize(out float width, out float height)
        {
            width = drawable.Width;
            height = drawable.Height;
        }
    }
}
