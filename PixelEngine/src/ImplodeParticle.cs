/*
 * Particle type that moves each particle from a point scaled away from (CenterX, CenterY) back to
 * its emitted position over ImplodeSeconds, with no randomness.
 */
using System;
using System.Linq;

namespace PixelEngine
{
    public class ImplodeParticle : PixParticleType
    {
        private float implodeSeconds = 4;
        
        private float startScale;
        /// <summary>
        /// Caps the lerp fraction; below 1 the particle stops short of its emitted position.
        /// </summary>
        private float minDisplacementLerp = 1;
        private float centerX;
        private float centerY;

        public float CenterX
        {
            get { return centerX; }
            set { centerX = value; }
        }

        public float CenterY
        {
            get { return centerY; }
            set { centerY = value; }
        }

        public float ImplodeSeconds
        {
            get { return implodeSeconds; }
            set { implodeSeconds = value; }
        }

        /// <summary>
        /// Above 1 the particles start spread out and contract, between 0 and 1 they start nearer
        /// the centre and spread out, and at 1 they do not move.
        /// </summary>
        public float StartScale
        {
            get { return startScale; }
            set { startScale = value; }
        }

        public float MinDisplacementLerp
        {
            get { return minDisplacementLerp; }
            set { minDisplacementLerp = value; }
        }

        public ImplodeParticle()
        {
            this.Duration = 10000;
            this.Fade = false;
        }

        /// <summary>
        /// Saves the emitted position in DX and DY as the target before the first positioning.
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
            // With ImplodeSeconds 4 and 2 seconds elapsed the fraction is 0.5, so in the example
            // that follows the particle sits at 120.
            float displacementLerp = Math.Min(particle.Elapsed / implodeSeconds, minDisplacementLerp);
            // The start point is the offset from the centre scaled by startScale, around the
            // centre. For example, with DX 110, centerX 100 and startScale 3, the particle moves
            // from 130 toward 110.
            particle.X = PixUtil.Lerp(centerX + (particle.DX - centerX) * startScale, particle.DX, displacementLerp);
            particle.Y = PixUtil.Lerp(centerY + (particle.DY - centerY) * startScale, particle.DY, displacementLerp);

            return true;
        }
    }
}
