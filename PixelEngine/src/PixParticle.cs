namespace PixelEngine
{
    /// <summary>
    /// One live particle. Its type moves it; the particle system ages it, fades it and draws it.
    /// </summary>
    public class PixParticle
    {
        public float X;
        public float Y;
        public float DX;
        public float DY;
        /// <summary>
        /// Lifetime in seconds; the system ends the particle once Elapsed reaches it.
        /// </summary>
        public float Duration;
        /// <summary>
        /// Age in seconds, advanced by the system before the type updates the particle.
        /// </summary>
        public float Elapsed;
        /// <summary>
        /// 1 when emitted; falls to 0 over the lifetime when the type fades.
        /// </summary>
        public float Alpha;

        public PixParticleType Type;
        /// <summary>
        /// Cell index into the system's image.
        /// </summary>
        public int Frame;
        public PixColor Color;
        public float Depth;
        /// <summary>
        /// A random value the type may set at init (DriftParticle's sway phase).
        /// </summary>
        public float Phase;
    }//End class PixParticle
}
