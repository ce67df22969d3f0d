/*
 * Launches bursts of coloured particles at random intervals around its own position. The
 * constructor registers a "Firework" particle type with the in-game pixel particle system, so
 * InGameState.Instance must exist when it is created. Update counts down a timer and calls
 * DoFirework, which emits 50 particles of one chosen colour from a randomised origin.
 */
using PixelEngine;
using Microsoft.Xna.Framework;
using System;

namespace Ascent
{
    public class Fireworks : Pix2DLocatableObject
    {
        private float nextFireworkSeconds;

        /// <summary>
        /// The four colours are added with equal weights of 1.
        /// </summary>
        private RandomBucket<PixColor> colors = new RandomBucket<PixColor>().
            Add(new PixColor(220, 158, 24), 1).
            Add(new PixColor(229, 24, 145), 1).
            Add(new PixColor(0, 219, 255), 1).
            Add(new PixColor( 61, 217, 36), 1);

        public Fireworks()
        {
            InGameState.Instance.PixelParticleSystem.AddParticleType("Firework", new DragPhysicsParticle()
            {
                Gravity = PixGame.PixelScale * 5,
                Duration = 1.5f,
                DurationRand = 0.5f,
                Frames = new int[] { 0 },
                Fade = true
            });
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The timer starts at zero, so the first Update with positive elapsed time fires at
            // once.
            nextFireworkSeconds -= secondsElapsed;

            if (nextFireworkSeconds < 0)
            {
                DoFirework();
                // The next interval is 1 second plus Next() scaled by 0.5.
                nextFireworkSeconds = 1 + PixGameBase.Random.Next() * .5f;
            }
        }

        private void DoFirework()
        {
            PixGame.Instance.PlaySound("PopCrackle");

            // The origin is offset from X by up to 100 × PixelScale each way, and from Y by up to
            // 10 × PixelScale each way, depending on Next().
            float sx = X - PixGame.PixelScale * 100 + PixGameBase.Random.Next() * PixGame.PixelScale * 200;
            float sy = Y - PixGame.PixelScale * 10 + PixGameBase.Random.Next() * PixGame.PixelScale * 20;

            Vector2 velo;

            // The colour is chosen once per burst, so all 50 particles share it.
            var color = colors.Choose();

            for(int i = 0; i < 50; i++)
            {
                velo = PixGameBase.Random.RandomVector(0f, PixGame.PixelScale * 10);
                
                InGameState.Instance.PixelParticleSystem.Emit(
                    "Firework",
                    sx, sy,
                    velo.X, velo.Y,
                    .75f, color);
            }
        }
    }
}
