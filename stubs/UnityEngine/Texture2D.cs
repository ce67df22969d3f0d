// A stand-in for the Unity engine, which can't be had here: a texture that keeps its pixels,
// stored as Unity stores them, the bottom row first.
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32,
        RGBA32
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear
    }

    public enum TextureWrapMode
    {
        Repeat,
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

        public Color GetPixel(int x, int y)
        {
            return pixels[x + y * width];
        }

        public void SetPixel(int x, int y, Color color)
        {
            pixels[x + y * width] = color;
        }

        public void Apply()
        {
        }
    }
}
