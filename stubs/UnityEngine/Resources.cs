// A stand-in for the Unity engine, which can't be had here: Resources.Load reads the Resources
// folder beside the program.
using System;
using System.IO;
using System.Text;
using StbImageSharp;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; set; }
    }

    public static class Resources
    {
        // The folder that plays the part of Unity's Resources.
        private static readonly string rootPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Loads the asset at path (relative to the Resources folder, no extension), or null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string basePath = Path.Combine(rootPath, path.Replace('/', Path.DirectorySeparatorChar));
            string name = Path.GetFileName(basePath);
            Object asset = null;

            // Only .xml, .txt, .png and .wav files are found here, while Unity loads many other
            // asset types.
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                string file = FindFile(basePath, ".xml", ".txt");
                if (file != null) asset = LoadText(file, name);
            }
            if (asset == null && typeof(T).IsAssignableFrom(typeof(Texture2D)))
            {
                string file = FindFile(basePath, ".png");
                if (file != null) asset = LoadTexture(file, name);
            }
            if (asset == null && typeof(T).IsAssignableFrom(typeof(AudioClip)))
            {
                string file = FindFile(basePath, ".wav");
                if (file != null) asset = LoadAudio(file, name);
            }
            return asset as T;
        }//End method Load

        private static string FindFile(string basePath, params string[] extensions)
        {
            foreach (string extension in extensions)
                if (File.Exists(basePath + extension)) return basePath + extension;
            return null;
        }

        private static TextAsset LoadText(string file, string name)
        {
            TextAsset asset = new TextAsset();
            asset.name = name;
            asset.text = File.ReadAllText(file, Encoding.UTF8);
            return asset;
        }

        private static Texture2D LoadTexture(string file, string name)
        {
            ImageResult image;
            using (FileStream stream = File.OpenRead(file))
                image = ImageResult.FromStream(stream, ColorComponents.RedGreenBlueAlpha);

            int width = image.Width;
            int height = image.Height;
            byte[] data = image.Data;
            Color[] colors = new Color[width * height];
            // The file's rows are top first; Unity keeps the bottom row first.
            for (int y = 0; y < height; y++)
            {
                int source = (height - 1 - y) * width * 4;
                int destination = y * width;
                for (int x = 0; x < width; x++)
                {
                    int i = source + x * 4;
                    colors[destination + x] = new Color(data[i] / 255f, data[i + 1] / 255f, data[i + 2] / 255f, data[i + 3] / 255f);
                }
            }

            Texture2D texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
            texture.name = name;
            texture.filterMode = FilterMode.Point;
            texture.SetPixels(colors);
            texture.Apply();
            return texture;
        }//End method LoadTexture

        private static AudioClip LoadAudio(string file, string name)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            // Only the name and length are filled in; the file's samples are never read, unlike a
            // clip Unity loads.
            clip.length = ReadWaveLength(File.ReadAllBytes(file));
            return clip;
        }

        /// <summary>
        /// The length in seconds from a RIFF WAVE file's fmt and data chunks (0 if not found).
        /// </summary>
        private static float ReadWaveLength(byte[] bytes)
        {
            if (bytes.Length < 12 || Encoding.ASCII.GetString(bytes, 0, 4) != "RIFF" || Encoding.ASCII.GetString(bytes, 8, 4) != "WAVE")
                return 0f;

            int byteRate = 0;
            int position = 12;
            while (position + 8 <= bytes.Length)
            {
                string id = Encoding.ASCII.GetString(bytes, position, 4);
                int size = BitConverter.ToInt32(bytes, position + 4);
                if (id == "fmt " && position + 16 <= bytes.Length)
                    byteRate = BitConverter.ToInt32(bytes, position + 8 + 8);
                else if (id == "data")
                    return byteRate > 0 ? (float)((uint)size / (double)byteRate) : 0f;
                // Chunks are padded to an even size.
                position += 8 + size + (size & 1);
            }
            return 0f;
        }//End method ReadWaveLength
    }//End class Resources
}
