/*
 * A thrown stone that falls under gravity, slows in water, bounces off anything it touches and
 * removes itself after three seconds. Each frame it sums the touched pixels of obstacles, NPCs,
 * enemies and room platforms into one contact center. It then pushes its velocity back along the
 * line from its own center toward that contact and steps out of the room's platforms.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Ascent
{
    public class Projectile : PixEntity
    {
        private float lifeSeconds;

        public Projectile()
            :base()
        {
            Image = PixGame.Instance.GetImage("Stone");
            GenerateCollisionMaskFromImage(PixGame.Instance.GetImage("StoneMask"));
            Gravity = PixGame.PixelScale * 300;
            Depth = 0.65f;
            SetCollisionGroup("Stone");
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // The lifetime is reset on every add to the game, not in the constructor, so a stone
            // removed and added again gets a full three seconds.
            lifeSeconds = 3;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            lifeSeconds -= secondsElapsed;
            if (lifeSeconds < 0)
            {
                PixGame.Instance.RemoveObject(this);
                return;
            }

            // Water only adds drag; it never stops or removes the stone.
            if (AscentGame.Instance.CurrentRoom.CheckWaterCollision(this, mask))
            {
                Drag(secondsElapsed, 0.05f);
            }

            // All four sources add into the same sums, so the contact center is the mean of every
            // overlapping pixel from every group and the room's platform layers together.
            float centerX = 0;
            float centerY = 0;
            int numPixels = 0;
            Scene.AccumulateIntersectionCenter(this, mask, "Obstacle", ref centerX, ref centerY, ref numPixels, true);
            Scene.AccumulateIntersectionCenter(this, mask, "NPC", ref centerX, ref centerY, ref numPixels, true);
            Scene.AccumulateIntersectionCenter(this, mask, "Enemy", ref centerX, ref centerY, ref numPixels, true);
            AscentGame.Instance.CurrentRoom.AccumulateCollisionCenter(this, mask, ref centerX, ref centerY, ref numPixels);

            //Bounce off
            if (numPixels > 0)
            {
                // Turns the sums into the mean contact point; only reached when at least one pixel
                // overlapped, so the division is never by zero.
                centerX /= numPixels;
                centerY /= numPixels;

                //surface normal
                Vector2 normal = new Vector2(centerX - ((int)X + Width / 2f), centerY - ((int)Y + Height / 2f));
                // The normal points from the stone's center toward the contact center; if the two
                // coincide it keeps zero length, as normalizing it would give NaN.
                if (normal != Vector2.Zero)
                    normal.Normalize();

                //velocity as a vector
                Vector2 velocity = new Vector2(DX, DY);

                //velocity projected on the normal
                float normalVel = Vector2.Dot(velocity, normal);

                Vector2 bounce = -normalVel * normal * (1.4f + PixGame.Random.Next() * 0.2f);
                DX += bounce.X;
                DY += bounce.Y;

                // Each pass moves the stone one unit against the normal, as two half steps. The
                // loop body runs at least once even when the contact came only from entities, and
                // it repeats only while room platforms still overlap.
                int tryCount = 0;
                // resolve penetration
                do
                {
                    X -= normal.X * 0.5f;
                    Y -= normal.Y * 0.5f;
                    X -= normal.X * 0.5f;
                    Y -= normal.Y * 0.5f;
                    tryCount++;

                    // After 41 passes still inside the room's platforms the stone is removed
                    // instead of being moved further.
                    if (tryCount > 40)
                    {
                        PixGame.Instance.RemoveObject(this);
                        break;
                    }

                } while (AscentGame.Instance.CurrentRoom.CheckCollision(this, mask));
            }
        }

        /// <summary>
        /// Subtracts a share of the velocity each frame: with a factor of 0.05 and 1/60 s, 0.05 ×
        /// 300 / 60 = 0.25, so a quarter of DX and DY is taken away that frame.
        /// </summary>
        private void Drag(float secondsElapsed, float dragFactor)
        {
            DX -= DX * (dragFactor * 300) * secondsElapsed;
            DY -= DY * (dragFactor * 300) * secondsElapsed;
        }
    }
}
