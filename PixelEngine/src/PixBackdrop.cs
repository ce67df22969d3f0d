using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace PixelEngine
{
    /// <summary>
    /// A screen-space image that scrolls by moving its source rectangle with the camera, not by
    /// moving the drawable itself.
    /// </summary>
    public class PixBackdrop : PixDrawable
    {
        /// <summary>
        /// True = attached to the screen, does not scroll. False = relative to world
        /// </summary>
        private bool isAbsolute = false;

        /// <summary>
        /// Scroll rate of the image relative to the camera
        /// </summary>
        private float parallax = 1;

        /// <summary>
        /// Vertical offset of the image
        /// </summary>
        private float yOffset = 0;

        public float YOffset
        {
            get { return yOffset; }
            set { yOffset = value; }
        }

        /// <summary>
        /// Backdrop image
        /// </summary>
        public override PixImage Image
        {
            get
            {
                return base.Image;
            }
            set
            {
                base.Image = value;
                // Setting an image resets the source rectangle to the full screen size, which
                // discards any size set earlier through SetScreenRectangle.
                SrcRectangle = new Rectangle(0, 0, PixGame.Instance.ScreenWidth, PixGame.Instance.ScreenHeight);
            }
        }

        /// <summary>
        /// True = attached to the screen, does not scroll
        /// </summary>
        public bool IsAbsolute
        {
            get { return isAbsolute; }
            set { isAbsolute = value; }
        }

        /// <summary>
        /// Scroll rate of the image relative to the camera
        /// </summary>
        public float Parallax
        {
            get { return parallax; }
            set { parallax = value; }
        }

        public PixBackdrop(PixImage backdropImage)
        {
            Image = backdropImage;
            // Drawn in screen coordinates, so the only scrolling comes from the source rectangle.
            DrawAbsolute = true;
            Depth = 1;

            SrcRectangle = new Rectangle(0, 0, PixGame.Instance.ScreenWidth, PixGame.Instance.ScreenHeight);
        }

        /// <summary>
        /// Places the backdrop on screen and samples a region of the same size, starting from the
        /// image origin.
        /// </summary>
        public void SetScreenRectangle(Rectangle rectangle)
        {
            X = rectangle.X;
            Y = rectangle.Y;
            SrcRectangle = new Rectangle(0, 0, rectangle.Width, rectangle.Height);
        }

        public override void Update(float secondsElapsed)
        {
            if (!isAbsolute)
            {
                // The source origin follows the camera, scaled by parallax. For example, camera x
                // 200 with parallax 0.5 samples from x 100. YOffset is added before scaling, so it
                // is scaled too, and the int casts truncate toward zero.
                SrcRectangle = new Rectangle((int)(PixGame.Instance.CameraX * parallax), (int)((PixGame.Instance.CameraY + YOffset) * parallax), SrcRectangle.Width, SrcRectangle.Height);
            }
        }

        public override void Draw()
        {
            base.Draw();
        }
    }
}
