/*
 * Wraps a Unity Texture2D and gives a PixColor array view of it with rows stored top-down, while
 * Unity stores texture rows bottom-up. FromColorData builds a texture from such an array, and
 * GetData reads one back. CacheData keeps the array on the image. An image built from another
 * image shares its texture and hands every data read to that base image.
 */
using PixelEngine;
using UnityEngine;
namespace PixelEngine
{
    public class PixImage
    {
        private Texture2D texture;

        /// <summary>
        /// Cached pixels, set only by CacheData and returned by GetData unless a copy is forced.
        /// </summary>
        private PixColor[] data;

        public int Width { get; set; }

        public int Height { get; set; }

        public bool OneBatchOnly { get; set; }

        public static PixImage FromColorData(PixColor[] data, int width, int height)
        {
            var newData = new Color[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // Flips rows vertically. With height 4, texture row 0 takes input row 3.
                    int index = x + (height - y - 1) * width;
                    newData[x + y * width] = new Color(data[index].R / 255f, data[index].G / 255f,
                        data[index].B / 255f, data[index].A / 255f);
                }
            }
            // 32-bit RGBA without mipmaps; point filtering and clamping keep pixel edges sharp.
            var texture = new Texture2D(width, height, TextureFormat.ARGB32, false);

            texture.SetPixels(newData);
            texture.filterMode = FilterMode.Point;
            texture.wrapMode = TextureWrapMode.Clamp;
            // Apply uploads the pixels set above to the GPU copy of the texture.
            texture.Apply();
            return new PixImage(texture);
        }

        public Texture2D Texture
        {
            get
            {
                return this.texture;
            }
            set
            {
                this.texture = value;

                // A null texture leaves Width and Height unchanged.
                if (this.texture != null)
                {
                    this.Width = this.ActualWidth;
                    this.Height = this.ActualHeight;
                }
            }
        }

        public virtual int ActualWidth
        {
            get
            {
                return this.texture.width;
            }
        }

        public virtual int ActualHeight
        {
            get
            {
                return this.texture.height;
            }
        }

        /// <summary>
        /// Added to mask offsets by PixMask and PixEntity.
        /// </summary>
        public int XOffset { get; set; }

        public int YOffset { get; set; }

        public PixImage()
        {
        }

        public PixImage(Texture2D texture)
        {
            this.Texture = texture;
        }

        private PixImage baseImage = null;
        public PixImage(PixImage baseImage)
        {
            this.Texture = baseImage.Texture;
            this.baseImage = baseImage;
        }

        /// <summary>
        /// With a base image, the base's array is cached here too, so both images hold the same
        /// array.
        /// </summary>
        public PixColor[] CacheData()
        {
            if (this.baseImage != null)
            {
                this.data = this.baseImage.CacheData();
            }
            else
            {
                this.data = this.GetData();
            }

            return this.data;
        }

        public PixColor[] GetData()
        {
            return this.GetData(false);
        }

        public PixColor[] GetData(bool forceCopy)
        {
            if (this.baseImage != null)
                return this.baseImage.GetData(forceCopy);

            // Returns the cached array itself. forceCopy skips the cache and rebuilds a fresh
            // array from the texture.
            if (!forceCopy && this.data != null)
                return this.data;

            var pixels = texture.GetPixels();

            var data = new PixColor[ActualWidth * ActualHeight];
            for (int y = 0; y < ActualHeight; y++)
            {
                for (int x = 0; x < ActualWidth; x++)
                {
                    int index = x + (ActualHeight - y - 1) * ActualWidth;

                    // The float constructor maps 1.0 to 255 and 0.5 to 127, truncating.
                    data[x + y * ActualWidth] = new PixColor(pixels[index].r,pixels[index].g,
                        pixels[index].b, pixels[index].a);
                    
                }
            }

            return data;
        }

        public void SetData(PixColor[] data)
        {
        }
    }
}
