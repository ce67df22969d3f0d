/*
 * An enemy that crawls up and down around the Y it had on its first update. Animation callbacks
 * drive the movement: each sets the vertical speed to 15 scaled pixels per second, up or down,
 * when the sequence is on frame 0, and quadratic drag then slows it. Update switches sequences
 * once the creeper strays more than 32 scaled pixels from its base. A projectile hit reverses its
 * direction and gives 0.5 seconds of immunity.
 */
using System;
using PixelEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TileLib;

namespace Ascent
{
    public class VineCreeper : Critter
    {
        /// <summary>
        /// Shared by all instances and flipped by each creeper's first update, so creepers
        /// alternate starting directions in the order they first update.
        /// </summary>
        static bool toggle = false;

        private float baseY;
        private bool started = false;
        private float immuneSeconds;
        private float yRange = PixGame.PixelScale * 32;

        public VineCreeper()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("VineCreeper"), 11 * PixGame.PixelScale, 9 * PixGame.PixelScale);
            Animation.AddSequence("MoveUp", new int[] { 0, 1 }, 4, true, MoveUp);
            Animation.AddSequence("MoveDown", new int[] { 2, 3 }, 4, true, MoveDown);
            
            SetCollisionGroup("Enemy");
            GenerateCollisionMaskFromAnimation();

            Depth = 0.3f;
        }

        public override void Collide(PixCollidableObject otherObject)
        {
            base.Collide(otherObject);
            // During immunity, further hits are ignored, so one projectile cannot reverse it
            // repeatedly.
            if (immuneSeconds > 0) return;

            if (otherObject is Projectile)
            {
                PixGame.Instance.PlaySound("RibbitDeadly");

                if (Animation.CurrentSequence.Name == "MoveUp")
                {
                    Animation.PlaySequence("MoveDown");
                }
                else
                {
                    Animation.PlaySequence("MoveUp");
                }
                immuneSeconds = 0.5f;
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            immuneSeconds -= secondsElapsed;

            if (!started)
            {
                baseY = Y;
                if (toggle)
                {
                    Animation.PlaySequence("MoveUp");
                }
                else
                {
                    Animation.PlaySequence("MoveDown");
                }
                toggle = !toggle;
                started = true;
            }

            // A positive diff means the creeper is below its base, since MoveUp drives DY
            // negative.
            float diff = Y - baseY;

            if (diff > yRange)
            {
                // The sequence restarts only if it is not already playing, so the frame-0 impulse
                // is not retriggered every update.
                if (Animation.CurrentSequence.Name != "MoveUp")
                {
                    Animation.PlaySequence("MoveUp");
                }
            }
            else if (diff < -yRange)
            {
                if (Animation.CurrentSequence.Name != "MoveDown")
                {
                    Animation.PlaySequence("MoveDown");
                }
            }

            Drag(secondsElapsed, 0.2f);
        }

        private void MoveUp()
        {
            // The push happens only on frame 0, once per animation cycle, and drag decays it in
            // between. This gives a step-like crawl.
            if (Animation.CurrentFrame == 0)
            {
                DY = PixGame.PixelScale * -15;
            }
        }

        private void MoveDown()
        {
            if (Animation.CurrentFrame == 0)
            {
                DY = PixGame.PixelScale * 15;
            }
        }

        private void Drag(float secondsElapsed, float dragFactor)
        {
            // Quadratic drag. For DY = 60, dt = 0.016 and factor 0.2, the product is 0.192, so DY
            // becomes 48.48.
            DY -= DY * (DY * Math.Sign(DY) * secondsElapsed * dragFactor);
        }
    }
}
