/*
 * Particle type that pulls each particle in from random jitter around its emitted position until
 * it settles there, over CoalesceTime seconds.
 */
using System;
using System.Linq;

namespace PixelEngine
{
    public class CoalesceParticle : PixParticleType
    {
        private float coalesceTime = 4;
        private int startDisplacement;
        private float minDisplacementLerp = 1;
        
        public float CoalesceTime
        {
            get { return coalesceTime; }
            set { coalesceTime = value; }
        }

        public int StartDisplacement
        {
            get { return startDisplacement; }
            set { startDisplacement = value; }
        }

        public float MinDisplacementLerp
        {
            get { return minDisplacementLerp; }
            set { minDisplacementLerp = value; }
        }

        public CoalesceParticle()
        {
            this.Duration = 10000;
            this.Fade = false;
        }

        /// <summary>
        /// Stores the emitted position in DX and DY as the home point, then places the particle at
        /// once with zero elapsed time.
        /// </summary>
        public override void InitParticle(PixParticle particle)
        {
            particle.DX = particle.X;
            particle.DY = particle.Y;
            particle.Duration = Duration;
            UpdateParticle(particle, 0);
        }

        public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
        {
            // The fraction grows from 0 at emission to 1 at CoalesceTime and is capped at
            // MinDisplacementLerp; a cap below 1 leaves some jitter for good.
            float displacementLerp = Math.Min(particle.Elapsed / coalesceTime, minDisplacementLerp);
            // A new random start point is drawn on every update, so the particle shakes, and the
            // shake shrinks as the fraction grows; at fraction 0.5 it spans half the
            // StartDisplacement range around home.
            particle.X = PixUtil.Lerp(particle.DX - (StartDisplacement / 2) + PixGameBase.Random.Next(StartDisplacement), particle.DX, displacementLerp);
            particle.Y = PixUtil.Lerp(particle.DY - (StartDisplacement / 2) + PixGameBase.Random.Next(StartDisplacement), particle.DY, displacementLerp);

            return true;
        }
    }
}
