/*
 * Holds an image's pixels for per-pixel collision: the pixel array, its row width, and an X/Y
 * offset that callers move to choose the region being tested.
 */
using UnityEngine;
namespace PixelEngine
{
    public class PixMask
    {
        private PixImage image;
        public PixImage Image
        {
            get
            {
                return this.image;
            }
        }

        private PixColor[] maskData;
        public PixColor[] MaskData
        {
            get
            {
                return this.maskData;
            }
        }

        /// <summary>
        /// Row stride; pixel (x, y) is at index x + y * span.
        /// </summary>
        private int maskSpan;
        public int MaskSpan
        {
            get
            {
                return this.maskSpan;
            }
        }

        private int maskOffsetX;
        public int MaskOffsetX
        {
            get
            {
                return this.maskOffsetX;
            }
            set
            {
                this.maskOffsetX = value;
            }
        }

        private int maskOffsetY;
        public int MaskOffsetY
        {
            get
            {
                return this.maskOffsetY;
            }
            set
            {
                this.maskOffsetY = value;
            }
        }

        public PixMask(PixImage image)
        {
            this.image = image;

            this.MaskOffsetX = image.XOffset;
            this.MaskOffsetY = image.YOffset;

            this.maskSpan = image.ActualWidth;
            // CacheData also stores the array on the image, so later GetData calls return this
            // same array.
            this.maskData = image.CacheData();
        }
    }
}
