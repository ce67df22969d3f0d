using System;

namespace PixelEngine
{
    /// <summary>
    /// Smoke and hearts: rises at DriftDY (negative is up) and sways from side to side with a
    /// sideways speed of up to DriftDelta, each particle in its own phase.
    /// </summary>
    public class DriftParticle : PixParticleType
    {
        // Sway speed in radians per second: about one full sway every three seconds.
        private const float SwayRate = 2f;

        private float driftDY;
        private float driftDelta;

        public float DriftDY
        {
            get { return driftDY; }
            set { driftDY = value; }
        }

        public float DriftDelta
        {
            get { return driftDelta; }
            set { driftDelta = value; }
        }

        public override void InitParticle(PixParticle particle)
        {
            base.InitParticle(particle);

            particle.Phase = PixGameBase.Random.Next() * (float)Math.PI * 2;
        }

        public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
        {
            particle.DX = DriftDelta * (float)Math.Cos(particle.Phase + particle.Elapsed * SwayRate);
            particle.DY = DriftDY;

            return base.UpdateParticle(particle, secondsElapsed);
        }
    }//End class DriftParticle
}
