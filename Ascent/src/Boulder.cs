/*
 * Simulates a falling boulder that bounces off room geometry and shatters into pixel particles.
 * Each Update breaks it on a deadly collision; otherwise it pushes the boulder out of any overlap
 * half a unit at a time and notes whether the pushes were sideways or vertical. Sideways hits
 * reverse horizontal speed, while vertical hits either bounce it with damped speed or shatter it
 * near the layer's side edges. Fast impacts thump and shake the camera, and leaving the layer
 * removes it.
 */
using PixelEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Input;
using System;

namespace Ascent
{
    /// <summary>
    /// Boulder that falls down a cliff.
    /// </summary>
    public class Boulder : PixEntity
    {
        public Boulder()
        {
            // Frames are 12 by 12 sprite pixels scaled by PixelScale; the collision mask built
            // below comes from this animation, so the animation must be set first.
            Animation = new PixAnimation(PixGame.Instance.GetImage("Boulder"),
                12 * PixGame.PixelScale,
                12 * PixGame.PixelScale);
            Animation.AddSequence("RollRight", new int[] { 0, 1, 2, 3 }, 7.8f, true);

            SetCollisionGroup("Enemy");
            GenerateCollisionMaskFromAnimation();

            Depth = 0.7f;
            Gravity = PixGame.PixelScale * 200;
        }


        /// <summary>
        /// Shared exit path: it bursts the mask into particles at the boulder's position, plays the
        /// thump and removes the entity, so callers must return right after it.
        /// </summary>
        void BreakUp()
        {
            InGameState.Instance.PixelParticleSystem.EmitFromMask("Pixel",
                (int)X,
                (int)Y,
                0.1f,
                mask, PixGame.PixelScale,
                (int)Width, (int)Height);

            PixGame.Instance.PlaySound("BoulderThump");

            // remove boulder
            PixGame.Instance.RemoveObject(this);
        }


        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            bool hitX = false;
            bool hitY = false;
            // Velocities are captured before the bounces flip them, so the thump checks below
            // judge the impact speed, not the reflected one.
            float startDY = DY;
            float startDX = DX;

            // start by checking for deadly collisions and moving out of the way (if possible)
            if (AscentGame.Instance.CurrentRoom.CheckDeadlyCollision(this, mask))
            {
                BreakUp();
                return;
            }

            // Repeats until no overlap is left; each pass moves the boulder half a unit away from
            // the centroid of the overlapping geometry.
            while (true)
            {
                // gotta bounce off stuff
                float sumX = 0;
                float sumY = 0;
                int count = 0;
                AscentGame.Instance.CurrentRoom.AccumulateCollisionCenter(
                    this, mask, ref sumX, ref sumY, ref count);

                if (count == 0)
                {
                    break;
                }

                float centerX = sumX / count;
                float centerY = sumY / count;

                // figure out which dimension is wider.  i guess we have to move that way...
                float overlapX = (int)X + Width / 2f - centerX;
                float overlapY = (int)Y + Height / 2f - centerY;

                // Overlap is compared as a fraction of size, so a tall or wide sprite is judged
                // fairly. Example: with Width and Height 24, overlapX 6 and overlapY -3 give 0.25
                // against 0.125, so the boulder moves right by 0.5.
                if (Math.Abs(overlapX) / Width > Math.Abs(overlapY) / Height)
                {
                    hitX = true;
                    // move horizontally
                    if (overlapX > 0)
                    {
                        X += .5f;
                    }
                    else
                    {
                        X -= .5f;
                    }
                }
                else
                {
                    hitY = true;
                    // move vertically
                    if (overlapY > 0)
                    {
                        Y += .5f;
                    }
                    else
                    {
                        Y -= .5f;
                    }
                }
            }

            if (hitX)
            {
                DX = -DX;

                // Only a speed above 30 pixel units, either way, thumps and shakes.
                if (Math.Abs(startDX) > PixGame.PixelScale * 30)
                {
                    PixGame.Instance.PlaySound("BoulderThump");
                    AscentGame.Instance.ShakeCamera(PixGame.PixelScale, PixGame.PixelScale, .25f);
                }
            }
            if (hitY)
            {
                // Landing within 32 scaled pixels of either side edge of the layer shatters the
                // boulder instead of bouncing it.
                if (X < PixGame.PixelScale * 32 || X > AscentGame.LayerWidth - PixGame.PixelScale * 32)
                {
                    BreakUp();
                    return;
                }

                // The bounce keeps 0.4 plus a tenth of the random value of the speed; a random 0.5
                // turns a DY of 200 into -90.
                DY = -DY * (.4f + PixGame.Random.Next() * .1f);

                // This check is signed, so only downward impacts faster than 30 scaled pixels
                // thump.
                if (startDY > PixGame.PixelScale * 30)
                {
                    PixGame.Instance.PlaySound("BoulderThump");
                    AscentGame.Instance.ShakeCamera(PixGame.PixelScale, PixGame.PixelScale, .25f);
                }
            }

            // Remove if we leave the layer
            if (BoundingBox.Right < 0 || X > AscentGame.LayerWidth || Y > AscentGame.LayerHeight
                || BoundingBox.Bottom < 0)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }
    }
}
