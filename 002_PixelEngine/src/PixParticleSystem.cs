using System;
using System.Collections.Generic;

namespace PixelEngine
{
    public class PixParticleSystem : PixObject
    {
        public PixParticleSystem(PixImage image, int particleWidth, int particleHeight, int initialParticleCount) { }
        public void AddParticleType(string name, PixParticleType particleType) { throw new NotImplementedException(); }
        public PixParticleType GetParticleType(string name) { throw new NotImplementedException(); }
        public void Emit(string particleType, float x, float y, float dx, float dy, float depth, PixColor color) { throw new NotImplementedException(); }
        public void Emit(string particleType, float x, float y, float depth) { throw new NotImplementedException(); }
        public void Clear() { throw new NotImplementedException(); }
        public IEnumerable<PixParticle> ActiveParticles { get { throw new NotImplementedException(); } }
    }//End class PixParticleSystem
}
