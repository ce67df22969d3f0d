namespace PixelEngine
{
    /// <summary>
    /// A particle launched at DX, DY (plus or minus half of VelocityRand, added to the emitter's
    /// velocity) that falls under Gravity and comes to rest on the floor at BaseY (0 = no floor).
    /// </summary>
    public class SimplePhysicsParticle : PixParticleType
    {
        private float dx;
        private float dy;
        private float velocityRand;
        private float gravity;
        private float baseY;

        public float DX
        {
            get { return dx; }
            set { dx = value; }
        }

        public float DY
        {
            get { return dy; }
            set { dy = value; }
        }

        public float VelocityRand
        {
            get { return velocityRand; }
            set { velocityRand = value; }
        }

        public float Gravity
        {
            get { return gravity; }
            set { gravity = value; }
        }

        public float BaseY
        {
            get { return baseY; }
            set { baseY = value; }
        }

        public override void InitParticle(PixParticle particle)
        {
            base.InitParticle(particle);

            particle.DX += DX - VelocityRand / 2 + PixGameBase.Random.Next() * VelocityRand;
            particle.DY += DY - VelocityRand / 2 + PixGameBase.Random.Next() * VelocityRand;
        }

        public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
        {
            particle.DY += Gravity * secondsElapsed;

            bool alive = base.UpdateParticle(particle, secondsElapsed);

            if (BaseY != 0 && particle.Y >= BaseY)
            {
                // Landed: it stays where it hit the floor until it ends.
                particle.Y = BaseY;
                particle.DX = 0;
                particle.DY = 0;
            }

            return alive;
        }
    }//End class SimplePhysicsParticle
}
