namespace PixelEngine
{
    public class SimplePhysicsParticle : PixParticleType
    {
        public float DX { get; set; }
        public float DY { get; set; }
        public float VelocityRand { get; set; }
        public float Gravity { get; set; }
        public float BaseY { get; set; }
    }//End class SimplePhysicsParticle
}
