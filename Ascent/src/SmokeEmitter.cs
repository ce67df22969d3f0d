/*
 * Emits drifting smoke particles from fixed points. SmokeParticleSystem registers an animated
 * "Smoke" particle type and creates emitters that are already wired to it. Each SmokeEmitter, on
 * each Update, compares one random draw against its EmitProb to decide whether to emit one
 * particle at its position.
 */
using System;
using PixelEngine;

namespace Ascent
{
    public class SmokeEmitter : Pix2DLocatableObject
    {
        private float emitProb;
        public float EmitProb
        {
            get { return emitProb; }
            set { emitProb = value; }
        }

        private SmokeParticleSystem smoke;
        public SmokeParticleSystem Smoke
        {
            get { return smoke; }
            set { smoke = value; }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The check runs once per Update, so the number of puffs per second grows with the
            // frame rate. Smoke must be set first, which CreateEmitter does.
            if (PixGameBase.Random.Next() < emitProb)
            {
                smoke.Emit("Smoke", X, Y, .75f);
            }
        }
    }

    public class SmokeParticleSystem : PixParticleSystem
    {
        public SmokeParticleSystem()
            : base(PixGame.Instance.GetImage("Smoke"), 4 * PixGame.PixelScale, 4 * PixGame.PixelScale, 10)
        {
            // Particles drift upward with random spread, cycle through four frames, fade out, and
            // last about 3 seconds with some random variation.
            AddParticleType("Smoke", new DriftParticle()
            {
                DriftDY = -30,
                DriftDelta = 30,
                Duration = 3,
                DurationRand = .4f,
                Fade = true,
                Frames = new int[] { 0, 1, 2, 3 }
            });
        }

        /// <summary>
        /// The emitter is returned but not added to any scene here, so the caller must add it for
        /// Update to run.
        /// </summary>
        public Pix2DLocatableObject CreateEmitter(float x, float y, float emitProb)
        {
            return new SmokeEmitter() { Smoke = this, X = x, Y = y, EmitProb = emitProb };
        }
    }
}
