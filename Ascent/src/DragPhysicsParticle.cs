/*
 * A particle type that slows motion by scaling DX and DY by 0.8 on each update before the base
 * physics step.
 */
using PixelEngine;

namespace Ascent
{
    public class DragPhysicsParticle : SimplePhysicsParticle
    {
        public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
        {
            // The scaling is applied per call and does not depend on secondsElapsed. After three
            // updates, the velocity is 0.8³ ≈ 0.51 of where it started.
            DX *= .8f;
            DY *= .8f;

            return base.UpdateParticle(particle, secondsElapsed);
        }
    }
}
