using System;
using System.Collections.Generic;

namespace TileLib
{
    public class TileSet
    {
        public static void AddTileSet(string name, TileSet tileSet) { throw new NotImplementedException(); }
        public static TileSet GetTileSet(string name) { throw new NotImplementedException(); }
        public static void UpdateTileSets(float secondsElapsed) { throw new NotImplementedException(); }
        public string ImageName { get; set; }
        public int TileWidth { get; set; }
        public int TileHeight { get; set; }
        public List<TileAnimation> TileAnimations { get; private set; } = new List<TileAnimation>();
    }//End class TileSet
}
