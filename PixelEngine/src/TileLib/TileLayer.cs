using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace TileLib
{
    /// <summary>
    /// One layer of a room: a Width x Height grid of tile set indices (-1 = empty), drawn at Depth
    /// and tested per pixel against entity masks. The layer's top-left corner is the world origin.
    /// </summary>
    public class TileLayer
    {
        private float depth;
        public float Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        private string tileSetName;
        public string TileSetName
        {
            get { return tileSetName; }
            set { tileSetName = value; }
        }

        private int width = 26;
        /// <summary>
        /// Grid width in tiles; rooms leave it out and get the default.
        /// </summary>
        [DefaultValue(26)]
        public int Width
        {
            get { return width; }
            set { width = value; }
        }

        private int height = 15;
        [DefaultValue(15)]
        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        private int[] tiles;
        /// <summary>
        /// The grid as XML text: Width * Height integers, row-major with the top row first,
        /// separated by white space.
        /// </summary>
        public string Tiles
        {
            get
            {
                StringBuilder text = new StringBuilder();
                for (int i = 0; i < tiles.Length; i++)
                {
                    text.Append(tiles[i].ToString(CultureInfo.InvariantCulture));
                    text.Append((i + 1) % width == 0 ? '\n' : ' ');
                }
                return text.ToString();
            }
            set
            {
                string[] values = value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                tiles = new int[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    tiles[i] = int.Parse(values[i], CultureInfo.InvariantCulture);
                }
            }
        }

        private TileSet tileSet;

        public TileLayer()
        {
        }

        /// <summary>
        /// Called after deserialisation; the tile set must already be registered.
        /// </summary>
        public void Initialize()
        {
            tileSet = TileSet.GetTileSet(tileSetName);
        }

        /// <summary>
        /// Tile indices hold no coordinates and the tile set is already in scaled pixels, so there
        /// is nothing to scale.
        /// </summary>
        public void Scale()
        {
        }

        public void DeScale()
        {
        }

        public int GetTile(int x, int y)
        {
            if (x < 0 || y < 0 || x >= width || y >= height)
                return -1;
            return tiles[x + y * width];
        }

        public void Draw(PixColor tint, int xOffset, int yOffset)
        {
            PixImage image = tileSet.Image;
            int columns = tileSet.Columns;
            int tileWidth = tileSet.TileWidth;
            int tileHeight = tileSet.TileHeight;
            Rectangle srcRect = new Rectangle(0, 0, tileWidth, tileHeight);

            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int tile = tiles[x + y * width];
                    if (tile == -1)
                        continue;

                    tile = tileSet.GetDisplayedTile(tile);
                    srcRect.X = (tile % columns) * tileWidth;
                    srcRect.Y = (tile / columns) * tileHeight;
                    PixGame.Instance.Scene.DrawImage(image, x * tileWidth + xOffset, y * tileHeight + yOffset, depth, ref srcRect, tint);
                }
            }
        }//End method Draw

        public bool CheckCollision(PixCollidableObject entity, PixMask mask)
        {
            Rectangle box = entity.BoundingBox;
            float centerX = 0, centerY = 0;
            int numPixels = 0;

            for (int y = FirstRow(box); y <= LastRow(box); y++)
            {
                for (int x = FirstColumn(box); x <= LastColumn(box); x++)
                {
                    if (tiles[x + y * width] != -1 &&
                        IntersectTile(x, y, box, mask, true, ref centerX, ref centerY, ref numPixels))
                    {
                        return true;
                    }
                }
            }
            return false;
        }//End method CheckCollision

        /// <summary>
        /// Calls onTile once for each tile whose opaque pixels overlap the mask's opaque pixels.
        /// </summary>
        public void CheckCollidingTiles(PixCollidableObject entity, PixMask mask, Action<TileLayerPosition> onTile)
        {
            Rectangle box = entity.BoundingBox;
            float centerX = 0, centerY = 0;
            int numPixels = 0;
            int columns = tileSet.Columns;

            for (int y = FirstRow(box); y <= LastRow(box); y++)
            {
                for (int x = FirstColumn(box); x <= LastColumn(box); x++)
                {
                    int tile = tiles[x + y * width];
                    if (tile != -1 &&
                        IntersectTile(x, y, box, mask, true, ref centerX, ref centerY, ref numPixels))
                    {
                        TileLayerPosition position = new TileLayerPosition();
                        position.TX = tile % columns;
                        position.X = x;
                        position.Y = y;
                        onTile(position);
                    }
                }
            }
        }//End method CheckCollidingTiles

        /// <summary>
        /// Adds the centres of all overlapping opaque pixels and their count to the running sums,
        /// as PixelCollision.AccumulateIntersectionCenter does for objects.
        /// </summary>
        public void AccumulateCollisionCenter(PixCollidableObject entity, PixMask mask, ref float centerX, ref float centerY, ref int numPixels)
        {
            Rectangle box = entity.BoundingBox;

            for (int y = FirstRow(box); y <= LastRow(box); y++)
            {
                for (int x = FirstColumn(box); x <= LastColumn(box); x++)
                {
                    if (tiles[x + y * width] != -1)
                    {
                        IntersectTile(x, y, box, mask, false, ref centerX, ref centerY, ref numPixels);
                    }
                }
            }
        }//End method AccumulateCollisionCenter

        /// <summary>
        /// Per-pixel test of grid cell (cellX, cellY) against the mask placed at box: a pixel
        /// counts when both are fully opaque (alpha 255). Stops at the first such pixel when
        /// firstOnly, otherwise adds every one to the sums.
        /// </summary>
        private bool IntersectTile(int cellX, int cellY, Rectangle box, PixMask mask, bool firstOnly,
            ref float centerX, ref float centerY, ref int numPixels)
        {
            int tileWidth = tileSet.TileWidth;
            int tileHeight = tileSet.TileHeight;
            int columns = tileSet.Columns;
            PixMask tileMask = tileSet.Mask;
            PixColor[] tileData = tileMask.MaskData;
            PixColor[] maskData = mask.MaskData;

            // Animated tiles collide with the frame that is shown.
            int tile = tileSet.GetDisplayedTile(tiles[cellX + cellY * width]);
            int cellLeft = cellX * tileWidth;
            int cellTop = cellY * tileHeight;
            int srcX = (tile % columns) * tileWidth + tileMask.MaskOffsetX - cellLeft;
            int srcY = (tile / columns) * tileHeight + tileMask.MaskOffsetY - cellTop;

            int top = Math.Max(box.Top, cellTop);
            int bottom = Math.Min(box.Bottom, cellTop + tileHeight);
            int left = Math.Max(box.Left, cellLeft);
            int right = Math.Min(box.Right, cellLeft + tileWidth);

            bool intersects = false;
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    if (maskData[(x - box.Left) + mask.MaskOffsetX + (y - box.Top + mask.MaskOffsetY) * mask.MaskSpan].A == 255 &&
                        tileData[(x + srcX) + (y + srcY) * tileMask.MaskSpan].A == 255)
                    {
                        if (firstOnly)
                            return true;

                        centerX += x + .5f;
                        centerY += y + .5f;
                        numPixels++;
                        intersects = true;
                    }
                }
            }
            return intersects;
        }//End method IntersectTile

        // The range of grid cells a box touches, clipped to the grid (cells outside are empty).
        private int FirstColumn(Rectangle box)
        {
            return Math.Max(0, FloorDiv(box.Left, tileSet.TileWidth));
        }

        private int LastColumn(Rectangle box)
        {
            return Math.Min(width - 1, FloorDiv(box.Right - 1, tileSet.TileWidth));
        }

        private int FirstRow(Rectangle box)
        {
            return Math.Max(0, FloorDiv(box.Top, tileSet.TileHeight));
        }

        private int LastRow(Rectangle box)
        {
            return Math.Min(height - 1, FloorDiv(box.Bottom - 1, tileSet.TileHeight));
        }

        private static int FloorDiv(int a, int b)
        {
            return a >= 0 ? a / b : (a - b + 1) / b;
        }
    }//End class TileLayer
}
