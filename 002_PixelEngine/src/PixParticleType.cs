namespace PixelEngine
{
    /// <summary>
    /// How particles of one kind start and move. The particle system ages every particle (Elapsed),
    /// ends it at its Duration, fades it when Fade is set and steps it through Frames, whether or
    /// not an override calls the base methods.
    /// </summary>
    public class PixParticleType
    {
        public float Duration { get; set; }
        /// <summary>
        /// Up to this many seconds are added at random to each particle's Duration.
        /// </summary>
        public float DurationRand { get; set; }
        /// <summary>
        /// The particle's alpha falls from 1 to 0 over its lifetime.
        /// </summary>
        public bool Fade { get; set; }
        /// <summary>
        /// Cells of the system's image the particle steps through over its lifetime; null means
        /// cell 0.
        /// </summary>
        public int[] Frames { get; set; }

        /// <summary>
        /// Called once when the particle is emitted, with its position, the emitter's velocity in
        /// DX and DY, Elapsed 0 and Alpha 1.
        /// </summary>
        public virtual void InitParticle(PixParticle particle)
        {
            particle.Duration = Duration + PixGameBase.Random.Next() * DurationRand;
        }

        /// <summary>
        /// Moves the particle by its velocity; false once its time is up.
        /// </summary>
        public virtual bool UpdateParticle(PixParticle particle, float secondsElapsed)
        {
            particle.X += particle.DX * secondsElapsed;
            particle.Y += particle.DY * secondsElapsed;

            return particle.Elapsed < particle.Duration;
        }
    }//End class PixParticleType
}
