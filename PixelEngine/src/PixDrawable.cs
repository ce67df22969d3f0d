/*
 * Base sprite that keeps its size in step with its image, scale and optional source rectangle, and
 * draws itself through the scene in world or absolute coordinates. Setting Image, Scale or
 * SrcRectangle recomputes the inherited width and height. Draw picks one of four scene calls,
 * depending on whether a source rectangle is active and whether DrawAbsolute is on.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class PixDrawable : PixCollidableObject
    {
        /// <summary>
        /// The inherited scene cast to a pixel scene; it yields null when the scene is not a
        /// PixPixelScene.
        /// </summary>
        public PixPixelScene Scene
        {
            get { return scene as PixPixelScene; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        private PixImage image;
        public virtual PixImage Image
        {
            get { return image; }
            set
            {
                image = value;

                // A null image gives zero size; otherwise size is texel size times scale, e.g. a
                // 16x8 image at scale 2 gives 32x16.
                if (image == null)
                {
                    width = height = 0;
                }
                else
                {
                    width = image.Width * scale;
                    height = image.Height * scale;
                }

                // Only the stored rectangle is reset here; haveSrcRectangle keeps whatever value
                // it had.
                srcRectangle = Rectangle.Empty;
            }
        }

        private float scale = 1f;
        public float Scale
        {
            get { return scale; }
            set
            {
                // Rescales the current size by the ratio of new to old scale rather than
                // recomputing from the image, so a size taken from SrcRectangle keeps its
                // proportion: going from scale 2 to 3 turns a width of 32 into 48.
                float oldScale = scale;
                scale = value;
                if (image != null)
                {
                    float scaleRatio = scale / oldScale;

                    width *= scaleRatio;
                    height *= scaleRatio;
                }
            }
        }

        protected Rectangle srcRectangle;
        public Rectangle SrcRectangle
        {
            get { return srcRectangle; }
            set
            {
                srcRectangle = value;

                // Size follows the rectangle rather than the whole image: an 8x8 rectangle at
                // scale 2 makes the sprite 16x16.
                width = srcRectangle.Width * scale;
                height = srcRectangle.Height * scale;

                haveSrcRectangle = true;
            }
        }

        public float Depth = 0.5f;
        public void ClearSrcRectangle()
        {
            // Switches back to whole-image drawing; width and height keep the rectangle-based size
            // until Image or Scale changes them.
            haveSrcRectangle = false;
        }

        private bool haveSrcRectangle = false;

        private PixColor color = PixColor.White;
        public PixColor Color
        {
            get { return color; }
            set { color = value; }
        }

        private bool drawAbsolute = false;
        public bool DrawAbsolute
        {
            get { return drawAbsolute; }
            set { drawAbsolute = value; }
        }

        private bool visible = true;

        public PixDrawable()
        {
        }

        public PixDrawable(string imageName)
        {
            Image = PixGame.Instance.GetImage(imageName);
        }

        public PixDrawable(PixImage image)
        {
            Image = image;
        }

        //Use this if we don't want to ever update the image (use when we just want to test for collisions with the image but not draw it)
        public void SetImageWithoutResizing(PixImage image)
        {
            this.image = image;
        }

        public void GenerateCollisionMaskFromImage()
        {
            GenerateCollisionMaskFromImage(Image);
        }

        public void GenerateCollisionMaskFromImage(PixImage maskImage)
        {
            // The mask may come from a different image than the one drawn, for example one set
            // through SetImageWithoutResizing.
            mask = new PixMask(maskImage);
        }

        public override void Draw()
        {
            if (!visible) return;

            if (haveSrcRectangle)
            {
                if (drawAbsolute)
                {
                    Scene.DrawImageAbsolute(Image, X, Y, Depth, ref srcRectangle, color, scale);
                }
                else
                {
                    Scene.DrawImage(Image, X, Y, Depth, ref srcRectangle, color, scale);
                }
            }
            else
            {
                if (drawAbsolute)
                {
                    Scene.DrawImageAbsolute(Image, X, Y, Depth, color, scale);
                }
                else
                {
                    Scene.DrawImage(Image, X, Y, Depth, color, scale);
                }
            }
        }

    }
}
