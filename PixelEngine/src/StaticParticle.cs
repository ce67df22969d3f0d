/*
 * Particle type that keeps each particle at its emitted position plus a fresh random offset on
 * every update, giving a static-like shimmer whose strength is set by Displacement.
 */
using System;

namespace PixelEngine
{
    /// <summary>
    /// A particle effect for static-like particles
    /// </summary>
    public class StaticParticle : PixParticleType
    {
        private int displacement;

        /// <summary>
        /// The maximum displacement of the static particle
        /// </summary>
        public int Displacement
        {
            get { return displacement; }
            set { displacement = value; }
        }

        public StaticParticle()
        {
            this.Duration = 10000;
            this.Fade = false;
        }

        /// <summary>
        /// Saves the emitted position in DX and DY as the home point and places the particle right
        /// away.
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
            // The offset is re-rolled on every update rather than added up, so particles never
            // drift; with displacement 4 and home 100 the base is 98 plus Next(4).
            particle.X = particle.DX - (displacement / 2) + PixGameBase.Random.Next(displacement);
            particle.Y = particle.DY - (displacement / 2) + PixGameBase.Random.Next(displacement);

            return true;
        }
    }
}
