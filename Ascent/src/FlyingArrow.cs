/*
 * Abstract arrow that travels straight and shatters on any room collision: it bursts into pixel
 * particles, plays the thump sound and removes itself. Subclasses pick the facing frame and speed
 * when the arrow is added.
 */
using PixelEngine;

namespace Ascent
{
    public abstract class FlyingArrow : PixEntity
    {
        public FlyingArrow()
        {
            // Frames are 9 by 3 sprite pixels; frame 0 faces left and frame 1 faces right, each a
            // still single-frame sequence.
            Animation = new PixAnimation(PixGame.Instance.GetImage("FlyingArrow"),
                9 * PixGame.PixelScale, 3 * PixGame.PixelScale);
            Animation.AddSequence("FlyLeft", new int[] { 0 }, 0, false);
            Animation.AddSequence("FlyRight", new int[] { 1 }, 0, false);

            SetCollisionGroup("Enemy");
            GenerateCollisionMaskFromAnimation();

            Depth = 0.7f;
        }


        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // break up when we hit anything
            if (AscentGame.Instance.CurrentRoom.CheckCollision(this, Mask))
            {
                InGameState.Instance.PixelParticleSystem.EmitFromMask("Pixel",
                    (int)X,
                    (int)Y,
                    0.1f,
                    mask, PixGame.PixelScale,
                    (int)Width, (int)Height);

                PixGame.Instance.PlaySound("BoulderThump");

                // remove arrow
                PixGame.Instance.RemoveObject(this);
            }
        }
    }
}
