// A stand-in for the Unity engine, which can't be had here: a texture that keeps its pixels,
// stored as Unity stores them, the bottom row first.
using System;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32,
        RGBA32
    }

    public enum FilterMode
    {
        Point
    }

    public enum TextureWrapMode
    {
        Clamp
    }

    public class Texture2D : Object
    {
        private Color[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public int width { get; private set; }

        public int height { get; private set; }

        public FilterMode filterMode { get; set; }

        public TextureWrapMode wrapMode { get; set; }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("SetPixels needs width * height colors");
            Array.Copy(colors, pixels, colors.Length);
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void Apply()
        {
        }

        /// <summary>
        /// The pixels as a PNG file (RGBA, top row first as PNG has it).
        /// </summary>
        public byte[] EncodeToPNG()
        {
            byte[] data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
            {
                int source = (height - 1 - y) * width;
                int destination = y * width * 4;
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[source + x];
                    int i = destination + x * 4;
                    data[i] = ToByte(c.r);
                    data[i + 1] = ToByte(c.g);
                    data[i + 2] = ToByte(c.b);
                    data[i + 3] = ToByte(c.a);
                }
            }

            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WritePng(data, width, height, ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }//End method EncodeToPNG

        /// <summary>
        /// The pixel array itself, bottom row first, for the stand-in's drawing (no copy).
        /// </summary>
        internal Color[] Pixels
        {
            get { return pixels; }
        }

        private static byte ToByte(float value)
        {
            if (value <= 0f) return 0;
            if (value >= 1f) return 255;
            return (byte)(value * 255f + 0.5f);
        }
    }
}
