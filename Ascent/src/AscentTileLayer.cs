/*
 * Renders one tile layer into a pair of overview pixel buffers, one pixel per tile, and holds a
 * list of trigger actions shared by every layer. RenderMapData picks a colour from the layer's
 * type and writes occupied cells to the foreground buffer. For empty cells it fills the background
 * buffer only where nothing has been written yet.
 */
using System.Collections.Generic;
using PixelEngine;
using TileLib;

namespace Ascent
{
	public class AscentTileLayer : TileLayer
    {
        /// <summary>
        /// A static list shared by all layers. The static constructor creates it once, so it is
        /// never null unless a caller assigns null.
        /// </summary>
        private static List<System.Action> triggerActions;
        public static List<System.Action> TriggerActions
        {
            get { return AscentTileLayer.triggerActions; }
            set { AscentTileLayer.triggerActions = value; }
        }

        private ELayerType layerType;
        public ELayerType LayerType
        {
            get { return layerType; }
            set { layerType = value; }
        }

        static AscentTileLayer()
        {
            TriggerActions = new List<System.Action>();
        }

        public void RenderMapData(PixColor[] fgData, PixColor[] bgData, int xOffset, int yOffset, int stride, PixColor backgroundColor)
        {
            PixColor color = PixColor.White;

            // Layer types without a case return at once and leave both buffers untouched.
            switch (LayerType)
            {
                case ELayerType.Platform:
                    color = new PixColor(93, 59, 5);
                    break;
                case ELayerType.Climbable:
                    color = new PixColor(26, 153, 4, 128);
                    break;
                case ELayerType.Water:
                    color = new PixColor(33, 114, 237);
                    break;
                case ELayerType.Deadly:
                    color = new PixColor(241, 53, 3);
                    break;
                default: return;
            }

            // The loop covers AscentGame.TileWidth by AscentGame.TileHeight cells. The caller must
            // size both arrays so that the offsets plus these extents stay inside them.
            for (int x = 0; x < AscentGame.TileWidth; x++)
            {
                for (int y = 0; y < AscentGame.TileHeight; y++)
                {
                    // This is a row-major index. For example, xOffset 10, yOffset 5, stride 200, x
                    // 2 and y 3 give 10 + 2 + 8 × 200 = 1612.
                    int i = xOffset + x + ((yOffset + y) * stride); //Index into the the pixel data

                    if (GetTile(x,y) != -1)
                    {
                        // Occupied cells overwrite any colour from an earlier layer, so the last
                        // layer rendered wins where layers overlap.
                        fgData[i] = color;
                    }
                    else
                    {
                        // An alpha of zero marks an untouched pixel. The first layer to reach an
                        // empty cell sets its background colour, and later layers leave it alone.
                        if (bgData[i].A == 0) //No background tiles yet
                        {
                            bgData[i] = backgroundColor;
                        }
                    }
                }
            }
        }
	}
}
