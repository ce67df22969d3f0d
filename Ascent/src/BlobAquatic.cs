/*
 * An aquatic enemy that moves in bursts around a home point taken from its position on its first
 * update. Drag decays its velocity every update. Elapsed time accumulates until more than 0.4
 * seconds have passed, and then one lunge is chosen in priority order. If it is farther than 24
 * scaled pixels from home, it lunges back home. Otherwise, if the player is within that distance,
 * it lunges at the player. Otherwise a random check may give a random push.
 */
using System;
using PixelEngine;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using TileLib;

namespace Ascent
{
    public class BlobAquatic : Critter
    {
        /// <summary>
        /// Lets the first Update capture the home point, so the position held at that moment is the
        /// one used.
        /// </summary>
        private bool firstFrame = true;
        private float range = PixGame.PixelScale * 24;
        private Vector2 startPosition;
        private float secondsBetweenLunges = 0.4f;
        private float secondsSinceLunge = 0;
        private float lungeSpeed = 20;

        public BlobAquatic()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("BlobAquatic"), 10 * PixGame.PixelScale, 9 * PixGame.PixelScale);
            Animation.AddSequence("Lunge", new int[] { 1, 0 }, 5);

            SetCollisionGroup("Enemy");
            GenerateCollisionMaskFromAnimation();

            Depth = 0.6f;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Captured after base.Update, so any movement applied in that first base update is
            // already included.
            if (firstFrame)
            {
                startPosition = new Vector2(X, Y);
                firstFrame = false;
            }

            Drag(secondsElapsed, 0.9f);

            secondsSinceLunge += secondsElapsed;
            if (secondsSinceLunge > secondsBetweenLunges)
            {
                secondsSinceLunge = 0;

                // Points from the current position back to home. Velocity is zeroed first so the
                // return lunge is not mixed with leftover motion.
                Vector2 diff = startPosition - new Vector2(X, Y);
                if (diff.Length() > range)
                {
                    // Safe to normalise here because its length already exceeds range, which is
                    // positive.
                    diff.Normalize();
                    DX = 0;
                    DY = 0;
                    Lunge(diff.X * (PixGame.PixelScale * lungeSpeed), diff.Y * (PixGame.PixelScale * lungeSpeed));
                    return;
                }

                // Measured between midpoints, while the home check above uses the X,Y corner.
                Vector2 playerVec = new Vector2(InGameState.Instance.Player.MidX, InGameState.Instance.Player.MidY) - new Vector2(MidX, MidY);
                float playerRange = playerVec.Length();
                if (playerRange < range)
                {
                    playerVec.Normalize();
                    Lunge(playerVec.X * (PixGame.PixelScale * lungeSpeed), playerVec.Y * (PixGame.PixelScale * lungeSpeed));
                    return;
                }

                if (PixGame.Random.Next() < 0.25f)
                {
                    Lunge(PixGame.Random.Next() * lungeSpeed, PixGame.Random.Next() * lungeSpeed);
                    return;
                }
            }
        }

        private void Lunge(float dx, float dy)
        {
            DX += dx;
            DY += dy;
            Animation.PlaySequence("Lunge");
            PixGame.Instance.PlaySound("Lunge");
        }

        private void Drag(float secondsElapsed, float dragFactor)
        {
            // Linear drag. With a factor of 0.9 and a 0.016-second frame, each component loses 0.9
            // × 0.016 = 1.44% of its value per update.
            DX -= DX * secondsElapsed * dragFactor;
            DY -= DY * secondsElapsed * dragFactor;
        }
    }
}
