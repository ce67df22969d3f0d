namespace PixelEngine
{
    public class PixParticle
    {
        public float X;
        public float Y;
        public float DX;
        public float DY;
        public float Duration;
        public float Elapsed;
        public float Alpha;
    }//End class PixParticle
}
