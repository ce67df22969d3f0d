/*
 * PixObject that runs a PixParticleSystem built on a 1x1 white image and drawPixelSize, so each
 * particle is drawn from that pixel in its own colour. Type registration, emission, clearing,
 * Update and Draw all pass through to that inner system. EmitFromMask adds a way to emit one
 * particle per visible mask sample.
 */
namespace PixelEngine
{
    public class PixelParticleSystem : PixObject
    {
        private PixImage pixelImage;
        protected int drawPixelSize;
        protected PixParticleSystem particleSystem;

        public PixelParticleSystem(int drawPixelSize, int initialParticleCount)
        {
            this.drawPixelSize = drawPixelSize;
            pixelImage = PixImageGen.CreateRectangleImage(1, 1, PixColor.White, PixColor.White);
            particleSystem = new PixParticleSystem(pixelImage, drawPixelSize, drawPixelSize, initialParticleCount);
        }

        public void AddParticleType(string name, PixParticleType particleType)
        {
            particleSystem.AddParticleType(name, particleType);
        }

        public PixParticleType GetParticleType(string name)
        {
            return particleSystem.GetParticleType(name);
        }

        public void Emit(string particleType, float x, float y, float dx, float dy, float depth, PixColor color)
        {
            particleSystem.Emit(particleType, x, y, dx, dy, depth, color);
        }

        /// <summary>
        /// Same as the full overload with dx and dy set to zero.
        /// </summary>
        public void Emit(string particleType, float x, float y, float depth, PixColor color)
        {
            particleSystem.Emit(particleType, x, y, 0, 0, depth, color);
        }

        public void EmitFromMask(string particleType, float emitX, float emitY, float depth, PixMask mask, int imagePixelSize, int width, int height)
        {
            EmitFromMask(particleType, emitX, emitY, 0, 0, depth, mask, imagePixelSize, width, height);
        }

        /// <summary>
        /// Samples the mask every imagePixelSize pixels across width and height, so width 8 with
        /// imagePixelSize 2 reads columns 0, 2, 4 and 6. Each sample with non-zero alpha emits one
        /// particle at emitX + x, emitY + y in its colour. Positions are not multiplied by
        /// drawPixelSize, unlike LogoParticleSystem.EmitParticles.
        /// </summary>
        public void EmitFromMask(string particleType, float emitX, float emitY, float dx, float dy, float depth, PixMask mask, int imagePixelSize, int width, int height)
        {
            for (int y = 0; y < height; y += imagePixelSize)
            {
                for (int x = 0; x < width; x += imagePixelSize)
                {
                    // MaskOffsetX and MaskOffsetY locate the region inside MaskData, and MaskSpan
                    // is the row stride.
                    PixColor pixel = mask.MaskData[x + mask.MaskOffsetX + ((y + mask.MaskOffsetY) * mask.MaskSpan)];
                    if (pixel.A != 0)
                    {
                        Emit(particleType, emitX + x, emitY + y, dx, dy, depth, pixel);
                    }
                   
                }
            }
        }

        public void Clear()
        {
            particleSystem.Clear();
        }

        public override void Update(float secondsElapsed)
        {
            particleSystem.Update(secondsElapsed);
        }

        public override void Draw()
        {
            particleSystem.Draw();
        }
    }
}
