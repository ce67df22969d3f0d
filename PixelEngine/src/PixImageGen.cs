using System.Linq;

namespace PixelEngine
{
    /// <summary>
    /// Builds small procedural images as flat PixColor arrays and hands them to
    /// PixImage.FromColorData along with the width and height.
    /// </summary>
    public class PixImageGen
    {
        public static PixImage CreateSinglePixelImage(PixColor color)
        {
            PixColor[] data = new PixColor[1];
            // With a one-pixel array, passing 1 as the width puts (0,0) at index 0.
            SetTexturePixel(ref data, 1, 0, 0, color);
            return PixImage.FromColorData(data, 1, 1);

        }//End method CreateSinglePixelImage


        public static PixImage CreateRectangleImage(int width, int height, PixColor outlineColor, PixColor fillColor)
        {
            return CreateRectangleImage(width, height, outlineColor, 1, fillColor);
        }//End method CreateRectangleImage

        public static PixImage CreateRectangleImage(int width, int height, PixColor outlineColor, int outlineWidth, PixColor fillColor)
        {
            // The array holds width*height entries, row by row, indexed by SetTexturePixel as x +
            // y*width.
            PixColor[] data = new PixColor[width * height];

            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    //if top row, left column, right column, or bottom row
                    if (i < outlineWidth || i >= width - outlineWidth || j < outlineWidth || j >= height - outlineWidth)
                    {
                        SetTexturePixel(ref data, width, i, j, outlineColor);
                    }
                    else
                    {
                        SetTexturePixel(ref data, width, i, j, fillColor);
                    }
                }//End for j
            }//End for i

            return PixImage.FromColorData(data, width, height);
        }//End method CreateRectangleImage

        public static PixImage CreateGridImage(int gridSize, int gridWidth, int gridHeight, PixColor color1, PixColor color2)
        {
            // The image is measured in pixels: for example, gridSize 8 with a 4x3 grid gives a
            // 32x24 image.
            int data_width = gridWidth * gridSize;
            int data_height = gridHeight * gridSize;

            PixColor[] data = new PixColor[data_width * data_height];

            for (int i = 0; i < gridWidth; i++)
            {
                for (int j = 0; j < gridHeight; j++)
                {
                    bool use_color1 = false;
                    // Cells whose column plus row is even take color1, so cell (0,0) is always
                    // color1 and neighbouring cells alternate like a checkerboard.
                    if ((i + j) % 2 == 0)
                    {
                        use_color1 = true;
                    }

                    //for each pixel of grid
                    for (int k = 0; k < gridSize; k++)
                    {
                        for (int l = 0; l < gridSize; l++)
                        {
                            if (use_color1)
                            {
                                SetTexturePixel(ref data, data_width, (i * gridSize) + k, (j * gridSize) + l, color1);
                            }
                            else
                            {
                                SetTexturePixel(ref data, data_width, (i * gridSize) + k, (j * gridSize) + l, color2);
                            }
                        }//End for l
                    }//End for k
                }//End for j
            }//End for i

            return PixImage.FromColorData(data, data_width, data_height);

        }//End method CreateGridImage

        /// <summary>
        /// Picks every decimationFactor-th pixel rather than averaging. A 64x48 image with factor 4
        /// becomes 16x12 using source pixels 0, 4, 8 and so on; leftover edge pixels are dropped,
        /// and a factor of 0 throws on the division.
        /// </summary>
        public static PixImage GetPixelatedImage(PixImage sourceImage, int decimationFactor)
        {
            PixColor[] sourceData = sourceImage.GetData();

            int data_width = sourceImage.Width / decimationFactor;
            int data_height = sourceImage.Height / decimationFactor;
            PixColor[] data = new PixColor[data_width * data_height];

            //for widths of image
            for (int i = 0; i < data_width; i++)
            {
                //for heights of image
                for (int j = 0; j < data_height; j++)
                {
                    //copy the pixel from the original image to the new image
                    SetTexturePixel(ref data, data_width, i, j, GetTexturePixel(ref sourceData, sourceImage.Width, i * decimationFactor, j * decimationFactor));
                }//End for j
            }//End for i

            return PixImage.FromColorData(data, data_width, data_height);
        }//End method GetPixelatedImage

        //set pixel of texture to specified color
        public static void SetTexturePixel(ref PixColor[] data, int width, int x, int y, PixColor color)
        {
            // The data is stored row by row, so the row stride is the image width.
            data[x + (y * width)] = color;
        }//End method setTexturePixel

        public static PixColor GetTexturePixel(ref PixColor[] data, int width, int x, int y)
        {
            return data[x + (y * width)];
        }//End method getTexturePixel

    }//End class PixImageGen
}//End namespace PixelEngine
