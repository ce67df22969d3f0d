namespace PixelEngine
{
    /// <summary>
    /// A particle launched at DX, DY (plus or minus half of VelocityRand, added to the emitter's
    /// velocity) that falls under Gravity and comes to rest on the floor at BaseY (0 = no floor).
    /// </summary>
    public class SimplePhysicsParticle : PixParticleType
    {
        public float DX { get; set; }
        public float DY { get; set; }
        public float VelocityRand { get; set; }
        public float Gravity { get; set; }
        public float BaseY { get; set; }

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
