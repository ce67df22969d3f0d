/*
 * A drawable with a velocity, optional gravity and an optional sprite animation. Update advances
 * the animation, adds gravity to DY and then moves the position. Draw uses the current frame's
 * rectangle as the source. The collision mask offset follows that same frame, so pixel tests check
 * the frame being shown.
 */
using System;

namespace PixelEngine
{
    public class PixEntity : PixDrawable
    {
        public float DX;

        public float DY;

        public float Speed
        {
            get
            {
                // Length of the velocity vector: DX 3 and DY 4 give 5.
                return (float)Math.Sqrt(this.DX * this.DX + this.DY * this.DY);
            }
        }

        private PixAnimation animation;
        public PixAnimation Animation
        {
            get
            {
                return this.animation;
            }
            // A null value throws, because its members are read at once. The size uses Scale as it
            // is at this moment.
            set
            {
                this.animation = value;
                this.Image = this.animation.SpriteSheetImage;
                this.width = this.animation.SpriteWidth * Scale;
                this.height = this.animation.SpriteHeight * Scale;
            }
        }

        public float Gravity = 0;

        public override void Draw()
        {
            if (this.animation != null)
            {
                this.SrcRectangle = this.animation.SpriteSubRectangle;
            }

            base.Draw();
        }

        public override void Update(float secondsElapsed)
        {
            if (this.animation != null)
            {
                this.animation.Update(secondsElapsed);
            }

            // Velocity changes before position, so gravity already affects this step's movement.
            // With Gravity 10, a 0.1s step and DY 0, DY becomes 1 and Y moves by 0.1.
            this.DY += this.Gravity * secondsElapsed;

            this.X += this.DX * secondsElapsed;
            this.Y += this.DY * secondsElapsed;

            if (this.animation != null)
            {
                this.UpdateMaskFromAnimation();
            }
        }

        public void UpdateMaskFromAnimation()
        {
            this.UpdateMaskFromAnimation(this.mask);
        }

        public void UpdateMaskFromAnimation(PixMask mask)
        {
            if (mask != null)
            {
                // Moves the mask window to the current frame inside the sprite sheet, plus the
                // image offset. The animation must be non-null.
                mask.MaskOffsetX = this.animation.SpriteSubRectangle.X + mask.Image.XOffset;
                mask.MaskOffsetY = this.animation.SpriteSubRectangle.Y + mask.Image.YOffset;
            }
        }

        protected void GenerateCollisionMaskFromAnimation()
        {
            // The mask covers the whole sprite sheet; UpdateMaskFromAnimation then picks the frame
            // through the offsets.
            this.mask = new PixMask(this.Animation.SpriteSheetImage);
        }
    }
}
