using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// Emits, ages and draws particles of named types. Frame i of the image is the i-th
    /// particleWidth x particleHeight cell, left to right, then top to bottom; an image smaller
    /// than one cell is stretched to the cell size. Particles are drawn relative to the scene, at
    /// their own depth, tinted by their colour and alpha. Ended particles are kept for reuse.
    /// </summary>
    public class PixParticleSystem : PixObject
    {
        private PixImage image;
        private int particleWidth;
        private int particleHeight;

        private Dictionary<string, PixParticleType> particleTypes = new Dictionary<string, PixParticleType>();
        private List<PixParticle> activeParticles;
        private Stack<PixParticle> freeParticles;

        public PixParticleSystem(PixImage image, int particleWidth, int particleHeight, int initialParticleCount)
        {
            this.image = image;
            this.particleWidth = particleWidth;
            this.particleHeight = particleHeight;

            activeParticles = new List<PixParticle>(initialParticleCount);
            freeParticles = new Stack<PixParticle>(initialParticleCount);
            for (int i = 0; i < initialParticleCount; i++)
            {
                freeParticles.Push(new PixParticle());
            }
        }//End constructor

        public void AddParticleType(string name, PixParticleType particleType)
        {
            particleTypes[name] = particleType;
        }

        public PixParticleType GetParticleType(string name)
        {
            return particleTypes[name];
        }

        /// <summary>
        /// Emits one particle at x, y (top-left) with the velocity dx, dy; the type adds its own.
        /// </summary>
        public void Emit(string particleType, float x, float y, float dx, float dy, float depth, PixColor color)
        {
            PixParticleType type = particleTypes[particleType];
            PixParticle particle = freeParticles.Count > 0 ? freeParticles.Pop() : new PixParticle();

            particle.Type = type;
            particle.X = x;
            particle.Y = y;
            particle.DX = dx;
            particle.DY = dy;
            particle.Depth = depth;
            particle.Color = color;
            particle.Elapsed = 0;
            particle.Alpha = 1;
            // Types that don't call the base InitParticle keep the plain Duration.
            particle.Duration = type.Duration;
            particle.Phase = 0;
            particle.Frame = type.Frames != null && type.Frames.Length > 0 ? type.Frames[0] : 0;

            type.InitParticle(particle);

            activeParticles.Add(particle);
        }//End method Emit

        public void Emit(string particleType, float x, float y, float depth)
        {
            Emit(particleType, x, y, 0, 0, depth, PixColor.White);
        }

        public void Clear()
        {
            for (int i = 0; i < activeParticles.Count; i++)
            {
                freeParticles.Push(activeParticles[i]);
            }
            activeParticles.Clear();
        }

        public IEnumerable<PixParticle> ActiveParticles
        {
            get { return activeParticles; }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Ended particles are dropped in place, keeping the others in emission order.
            int kept = 0;
            for (int i = 0; i < activeParticles.Count; i++)
            {
                PixParticle particle = activeParticles[i];
                PixParticleType type = particle.Type;

                particle.Elapsed += secondsElapsed;

                bool alive = particle.Elapsed < particle.Duration
                    && type.UpdateParticle(particle, secondsElapsed);

                if (alive)
                {
                    float life = particle.Duration > 0 ? particle.Elapsed / particle.Duration : 1;

                    if (type.Fade)
                    {
                        particle.Alpha = 1 - life;
                    }

                    int[] frames = type.Frames;
                    if (frames != null && frames.Length > 0)
                    {
                        particle.Frame = frames[Math.Min(frames.Length - 1, (int)(life * frames.Length))];
                    }

                    activeParticles[kept] = particle;
                    kept++;
                }
                else
                {
                    freeParticles.Push(particle);
                }
            }
            activeParticles.RemoveRange(kept, activeParticles.Count - kept);
        }//End method Update

        public override void Draw()
        {
            base.Draw();

            // Wrapped systems (PixelParticleSystem) and the Calf's hearts are never given a scene.
            PixScene drawScene = scene != null ? scene : PixGame.Instance.Scene;

            int columns = Math.Max(1, image.Width / particleWidth);
            bool stretched = image.Width < particleWidth;
            float scale = 1;
            // A stretched image is drawn whole for every particle.
            Rectangle srcRect = new Rectangle(0, 0, image.Width, image.Height);
            if (stretched)
            {
                scale = (float)particleWidth / image.Width;
            }

            for (int i = 0; i < activeParticles.Count; i++)
            {
                PixParticle particle = activeParticles[i];

                if (!stretched)
                {
                    srcRect = new Rectangle((particle.Frame % columns) * particleWidth, (particle.Frame / columns) * particleHeight, particleWidth, particleHeight);
                }

                PixColor color = particle.Color;
                color.A = (byte)(color.A * PixUtil.Clamp(particle.Alpha, 0f, 1f));

                drawScene.DrawImage(image, particle.X, particle.Y, particle.Depth, ref srcRect, color, scale);
            }
        }//End method Draw
    }//End class PixParticleSystem
}
