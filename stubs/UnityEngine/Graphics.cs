// A stand-in for the Unity engine, which can't be had here: drawing copies a texture's rectangle,
// tinted, into a screen-sized pixel buffer that a driver can save.
using System;

namespace UnityEngine
{
    public static class Graphics
    {
        private static Texture2D screenBuffer;

        /// <summary>
        /// What has been drawn this frame: Screen.width x Screen.height, bottom row first like every
        /// texture (stand-in only).
        /// </summary>
        public static Texture2D ScreenBuffer
        {
            get { return screenBuffer; }
        }

        /// <summary>
        /// Starts a frame: sizes the buffer to the screen and clears it to opaque black (stand-in only).
        /// </summary>
        public static void BeginFrame()
        {
            if (screenBuffer == null || screenBuffer.width != Screen.width || screenBuffer.height != Screen.height)
            {
                screenBuffer = new Texture2D(Screen.width, Screen.height, TextureFormat.RGBA32, false);
                screenBuffer.name = "Screen";
            }
            Array.Fill(screenBuffer.Pixels, new Color(0f, 0f, 0f, 1f));
        }

        /// <summary>
        /// Draws the sourceRect part of texture into screenRect, as Unity does: screenRect in GUI
        /// coordinates (pixels, origin top-left, y down), sourceRect normalized with origin
        /// bottom-left, color 0.5 neutral. The borders are taken as Unity's signature has them but
        /// not used (the engine passes 0): the source rectangle is stretched over screenRect.
        /// Nearest sampling, alpha blended, clipped to the screen.
        /// </summary>
        public static void DrawTexture(Rect screenRect, Texture2D texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color)
        {
            if (screenBuffer == null) BeginFrame();
            int screenWidth = screenBuffer.width;
            int screenHeight = screenBuffer.height;

            // Destination pixels whose centres fall inside the rectangle, clipped to the screen.
            int x0 = Math.Max(0, (int)Math.Ceiling(screenRect.x - 0.5f));
            int x1 = Math.Min(screenWidth, (int)Math.Ceiling(screenRect.x + screenRect.width - 0.5f));
            int y0 = Math.Max(0, (int)Math.Ceiling(screenRect.y - 0.5f));
            int y1 = Math.Min(screenHeight, (int)Math.Ceiling(screenRect.y + screenRect.height - 0.5f));
            if (x0 >= x1 || y0 >= y1) return;

            int textureWidth = texture.width;
            int textureHeight = texture.height;

            // Source column for each destination column (texels counted from the left).
            float sourceLeft = sourceRect.x * textureWidth;
            float sourceWidth = sourceRect.width * textureWidth;
            int[] columns = new int[x1 - x0];
            for (int x = x0; x < x1; x++)
            {
                float along = (x + 0.5f - screenRect.x) * sourceWidth / screenRect.width;
                columns[x - x0] = Clamp((int)Math.Floor(sourceLeft + along), textureWidth);
            }

            // Source row for each destination row: GUI rows go down from the top of the source
            // rectangle, texture rows go up from its bottom.
            float sourceTop = (sourceRect.y + sourceRect.height) * textureHeight;
            float sourceHeight = sourceRect.height * textureHeight;
            int[] rows = new int[y1 - y0];
            for (int y = y0; y < y1; y++)
            {
                float down = (y + 0.5f - screenRect.y) * sourceHeight / screenRect.height;
                rows[y - y0] = Clamp((int)Math.Floor(sourceTop - down), textureHeight);
            }

            float tintR = 2f * color.r;
            float tintG = 2f * color.g;
            float tintB = 2f * color.b;
            float tintA = 2f * color.a;
            Color[] source = texture.Pixels;
            Color[] destination = screenBuffer.Pixels;

            for (int y = y0; y < y1; y++)
            {
                int sourceRow = rows[y - y0] * textureWidth;
                int destinationRow = (screenHeight - 1 - y) * screenWidth;
                for (int x = x0; x < x1; x++)
                {
                    Color texel = source[sourceRow + columns[x - x0]];
                    float a = Clamp01(texel.a * tintA);
                    if (a <= 0f) continue;
                    float r = Clamp01(texel.r * tintR);
                    float g = Clamp01(texel.g * tintG);
                    float b = Clamp01(texel.b * tintB);

                    int i = destinationRow + x;
                    if (a >= 1f)
                    {
                        destination[i] = new Color(r, g, b, 1f);
                        continue;
                    }
                    Color under = destination[i];
                    float keep = 1f - a;
                    destination[i] = new Color(r * a + under.r * keep, g * a + under.g * keep, b * a + under.b * keep, a + under.a * keep);
                }
            }
        }//End method DrawTexture

        private static int Clamp(int value, int size)
        {
            if (value < 0) return 0;
            if (value >= size) return size - 1;
            return value;
        }

        private static float Clamp01(float value)
        {
            if (value < 0f) return 0f;
            if (value > 1f) return 1f;
            return value;
        }
    }//End class Graphics
}
