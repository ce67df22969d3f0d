/*
 * A charging obstacle that hops along a ground line taken from its Y on the first update. Gravity
 * pulls it down, and whenever it sinks below that line it is snapped back. Unless it is paused, it
 * then makes a small hop in its current direction, starting leftward. When the room's colliding
 * points lie more to its side than above or below it, it stops horizontally, restores its previous
 * X, shakes the camera and pauses for 0.5 seconds. When the pause runs out it turns around and
 * leaps hard the other way.
 */
using System;
using TileLib;
using PixelEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ascent
{
    public class Bull : Critter
    {
        private bool firstTime = true;
        private float baseY;
        private float pauseSeconds;
        /// <summary>
        /// -1 means left and 1 means right. The sign is flipped only when a pause expires.
        /// </summary>
        private float direction = -1;

        public Bull()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("Bull"), 20 * PixGame.PixelScale, 15 * PixGame.PixelScale);
            Animation.AddSequence("RunLeft", new int[] { 0 });
            Animation.AddSequence("RunRight", new int[] { 1 });

            SetCollisionGroup("Obstacle");
            GenerateCollisionMaskFromAnimation();

            Gravity = PixGame.PixelScale * 200;
        }

        public override void Update(float secondsElapsed)
        {
            // X is saved before base.Update moves the bull, so a side collision can undo this
            // frame's horizontal step.
            float x = X;
            base.Update(secondsElapsed);

            if (firstTime)
            {
                baseY = Y;
                firstTime = false;
            }

            if (pauseSeconds > 0)
            {
                pauseSeconds -= secondsElapsed;
                if (pauseSeconds <= 0)
                {
                    // A pause is only started by a side hit, so every expiry reverses away from
                    // the obstacle it struck.
                    direction = -direction;

                    if (direction == -1)
                    {
                        Animation.PlaySequence("RunLeft");
                    }
                    else
                    {
                        Animation.PlaySequence("RunRight");
                    }

                    DX += 80 * PixGame.PixelScale * direction;
                    DY -= 60 * PixGame.PixelScale;
                    PixGame.Instance.PlaySound("Bull");
                    // Resets to the ground line so the leap always starts from the same height.
                    Y = baseY;
                }
            }

            float totalX = 0f;
            float totalY = 0f;
            int numColliding = 0;
            // The totals are divided by the count below, giving the average point where the bull
            // overlaps the room.
            AscentGame.Instance.CurrentRoom.AccumulateCollisionCenter(this, mask, ref totalX, ref totalY, ref numColliding);

            if (numColliding > 0)
            {
                totalX /= numColliding;
                totalY /= numColliding;

                float totalXd = (int)X + Width / 2f - totalX;
                float totalYd = (int)Y + Height / 2f - totalY;

                // Offsets are compared relative to size. For a 20-by-15 box, offsets of 8 and 3
                // give 0.4 against 0.2, so it counts as a side hit.
                if (Math.Abs(totalXd) / Width > Math.Abs(totalYd) / Height)
                {
                    DX = 0;
                    X = x;

                    PixGame.Instance.PlaySound("BoulderThump");
                    AscentGame.Instance.ShakeCamera(PixGame.PixelScale, PixGame.PixelScale, 0.25f);

                    pauseSeconds = 0.5f;
                }
            }

            // Landing. The small hop is skipped while paused, so the bull rests on the line until
            // the turnaround leap.
            if (Y > baseY)
            {
                DY = 0;
                Y = baseY;
                if (pauseSeconds <= 0)
                {
                    DX += 10 * PixGame.PixelScale * direction;
                    DY -= 40 * PixGame.PixelScale;
                    PixGame.Instance.PlaySound("HeroThump");
                }
            }
        }
    }
}
