namespace PixelEngine
{
    public class PixParticleType
    {
        public float Duration { get; set; }
        public float DurationRand { get; set; }
        public bool Fade { get; set; }
        public int[] Frames { get; set; }
        public virtual void InitParticle(PixParticle particle) { }
        public virtual bool UpdateParticle(PixParticle particle, float secondsElapsed) { return true; }
    }//End class PixParticleType
}
