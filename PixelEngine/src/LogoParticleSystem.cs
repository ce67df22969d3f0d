/*
 * Particle system that turns a mask image into one particle per opaque pixel, spaced by the draw
 * pixel size, and can draw a translucent square shadow under each live particle.
 */
using System;

namespace PixelEngine
{
    public class LogoParticleSystem : PixelParticleSystem
    {
        private bool drawShadows = false;
        private PixDrawable shadowImage;

        public bool DrawShadows
        {
            get { return drawShadows; }
            set { drawShadows = value; }
        }

        /// <summary>
        /// Starts the base with one initial particle; the shadow is a drawPixelSize square of 25%
        /// black at depth 0.6.
        /// </summary>
        public LogoParticleSystem(int drawPixelSize) : base(drawPixelSize, 1)
        {
            this.shadowImage = new PixDrawable() { Image = PixImageGen.CreateRectangleImage(drawPixelSize, drawPixelSize, new PixColor(0, 0, 0, .25f), new PixColor(0, 0, 0, .25f)), Depth = .6f };
        }

        /// <summary>
        /// Clears existing particles first and considers every pixel of the mask.
        /// </summary>
        public void EmitParticles(string particleType, PixMask mask, int xOffset, int yOffset)
        {
            EmitParticles(particleType, mask, xOffset, yOffset, true, 1);
        }

        /// <summary>
        /// Walks each pixel of the mask's image, reads it from MaskData through the mask's offsets
        /// and row span, and skips pixels with alpha 50 or less. The rest are emitted at depth 0.5
        /// in the pixel's colour, so mask column 3 at size 4 and xOffset 80 lands at x 92. When
        /// emitProbability is below 1 a random test can skip a pixel.
        /// </summary>
        public void EmitParticles(string particleType, PixMask mask, int xOffset, int yOffset, bool clear, float emitProbability)
        {
            if (clear) Clear();

            for (int y = 0; y < mask.Image.Height; ++y)
            {
                for (int x = 0; x < mask.Image.Width; ++x)
                {
                    if (emitProbability < 1 && PixGameBase.Random.Next() > emitProbability) continue;

                    int pos = mask.MaskOffsetX + x + ((mask.MaskOffsetY + y) * mask.MaskSpan);
                    PixColor pixel = mask.MaskData[pos];
                    
                    if (pixel.A <= 50) continue;

                    int xPixel = x * drawPixelSize;
                    int yPixel = y * drawPixelSize;

                    Emit(particleType, xPixel + xOffset, yPixel + yOffset, .5f, pixel);
                }
            }
        }

        public override void Draw()
        {
            // Shadows are offset down and right by 30% of a pixel and take each particle's alpha
            // so they fade with it; they are drawn before the particles.
            if (drawShadows)
            {
                foreach (PixParticle particle in particleSystem.ActiveParticles)
                {
                    shadowImage.X = particle.X + (drawPixelSize * .3f);
                    shadowImage.Y = particle.Y + (drawPixelSize * .3f);
                    shadowImage.Color = new PixColor(1, 1, 1, particle.Alpha);
                    shadowImage.Draw();
                }
            }

            base.Draw();
        }
    }
}
