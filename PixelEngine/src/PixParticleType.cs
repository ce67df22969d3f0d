namespace PixelEngine
{
    /// <summary>
    /// How particles of one kind start and move. The particle system ages every particle (Elapsed),
    /// ends it at its Duration, fades it when Fade is set and steps it through Frames, whether or
    /// not an override calls the base methods.
    /// </summary>
    public class PixParticleType
    {
        private float duration;
        private float durationRand;
        private bool fade;
        private int[] frames;

        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        /// <summary>
        /// Up to this many seconds are added at random to each particle's Duration.
        /// </summary>
        public float DurationRand
        {
            get { return durationRand; }
            set { durationRand = value; }
        }

        /// <summary>
        /// The particle's alpha falls from 1 to 0 over its lifetime.
        /// </summary>
        public bool Fade
        {
            get { return fade; }
            set { fade = value; }
        }

        /// <summary>
        /// Cells of the system's image the particle steps through over its lifetime; null means
        /// cell 0.
        /// </summary>
        public int[] Frames
        {
            get { return frames; }
            set { frames = value; }
        }

        /// <summary>
        /// Called once when the particle is emitted, with its position, the emitter's velocity in
        /// DX and DY, Elapsed 0 and Alpha 1.
        /// </summary>
        public virtual void InitParticle(PixParticle particle)
        {
            particle.Duration = Duration + PixGameBase.Random.Next() * DurationRand;
        }

        /// <summary>
        /// Moves the particle by its velocity. Returning false ends the particle early; the system
        /// itself ends it at its Duration.
        /// </summary>
        public virtual bool UpdateParticle(PixParticle particle, float secondsElapsed)
        {
            particle.X += particle.DX * secondsElapsed;
            particle.Y += particle.DY * secondsElapsed;

            return true;
        }
    }//End class PixParticleType
}
