using System;
using System.Collections.Generic;
using PixelEngine;

namespace TileLib
{
    /// <summary>
    /// A tile sheet: one image cut into TileWidth x TileHeight tiles (scaled pixels), numbered row
    /// by row (index = row * Columns + column), plus the animated runs along its rows.
    /// </summary>
    public class TileSet
    {
        private static Dictionary<string, TileSet> tileSets = new Dictionary<string, TileSet>();

        public static void AddTileSet(string name, TileSet tileSet)
        {
            tileSets[name] = tileSet;
        }

        public static TileSet GetTileSet(string name)
        {
            return tileSets[name];
        }

        /// <summary>
        /// Advances the animation clocks of every tile set; all tiles of a run show the same frame.
        /// </summary>
        public static void UpdateTileSets(float secondsElapsed)
        {
            foreach (TileSet tileSet in tileSets.Values)
            {
                foreach (TileAnimation animation in tileSet.TileAnimations)
                {
                    animation.Update(secondsElapsed);
                }
            }
        }

        private string imageName;
        public string ImageName
        {
            get { return imageName; }
            set { imageName = value; }
        }

        private int tileWidth;
        public int TileWidth
        {
            get { return tileWidth; }
            set { tileWidth = value; }
        }

        private int tileHeight;
        public int TileHeight
        {
            get { return tileHeight; }
            set { tileHeight = value; }
        }

        private List<TileAnimation> tileAnimations = new List<TileAnimation>();
        public List<TileAnimation> TileAnimations
        {
            get { return tileAnimations; }
        }

        private PixImage image;
        /// <summary>
        /// Resolved on first use, so the tile set can be registered before its image is loaded.
        /// </summary>
        internal PixImage Image
        {
            get
            {
                if (image == null)
                {
                    image = PixGame.Instance.GetImage(imageName);
                }
                return image;
            }
        }

        private PixMask mask;
        /// <summary>
        /// The whole image's pixels, cached once and shared by every layer using this set.
        /// </summary>
        internal PixMask Mask
        {
            get
            {
                if (mask == null)
                {
                    mask = new PixMask(Image);
                }
                return mask;
            }
        }

        internal int Columns
        {
            get { return Image.Width / tileWidth; }
        }

        /// <summary>
        /// The tile index actually shown for a stored tile index: a tile inside an animated run
        /// shows the run's current frame.
        /// </summary>
        internal int GetDisplayedTile(int tile)
        {
            int columns = Columns;
            int column = tile % columns;
            int row = tile / columns;

            foreach (TileAnimation animation in TileAnimations)
            {
                if (row == animation.YTileOffset && column >= animation.XTileOffsetStart &&
                    column < animation.XTileOffsetStart + animation.NumFrames)
                {
                    return row * columns + animation.XTileOffsetStart + animation.CurrentFrame;
                }
            }

            return tile;
        }
    }//End class TileSet
}
