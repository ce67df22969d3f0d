namespace PixelEngine
{
    public class DriftParticle : PixParticleType
    {
        public float DriftDY { get; set; }
        public float DriftDelta { get; set; }
    }//End class DriftParticle
}
