/*
 * Particle type that gives each new particle a randomized starting velocity and then moves it
 * under constant acceleration along Y. One instance holds the settings, and it reads them for
 * every particle it starts or updates.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

using PixelEngine;

namespace Ascent
{
	public class DeathParticle : PixParticleType
	{
		#region Variables
		float dx;
		public float DX
		{
			get { return dx; }
			set { dx = value; }
		}
		float dy;
		public float DY
		{
			get { return dy; }
			set { dy = value; }
		}
        float velocityRand;
        public float VelocityRand
        {
            get { return velocityRand; }
            set { velocityRand = value; }
        }
        float gravity;
        public float Gravity
        {
            get { return gravity; }
            set { gravity = value; }
        }
		#endregion

		public DeathParticle ()
		{
		}
		public override void InitParticle (PixelEngine.PixParticle particle)
		{
			base.InitParticle (particle);

			// On top of whatever velocity base.InitParticle set, this adds DX or DY, minus half of
			// VelocityRand, plus a random multiple of VelocityRand.
			particle.DX += dx - velocityRand / 2 + PixGameBase.Random.Next() * velocityRand;
            particle.DY += dy - velocityRand / 2 + PixGameBase.Random.Next() * velocityRand;
		}
        public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
        {
            // Velocity changes before position, so this frame's move already uses it: with Gravity
            // 100 and 0.5 s, DY grows by 50 and Y then moves by the new DY times 0.5.
            particle.DY += gravity * secondsElapsed;

            particle.X += particle.DX * secondsElapsed;
            particle.Y += particle.DY * secondsElapsed;

			return true;
		}
	}
}
