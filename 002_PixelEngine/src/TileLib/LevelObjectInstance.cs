using System;
using PixelEngine;

namespace TileLib
{
    public class LevelObjectInstance
    {
        public string DefinitionName { get; set; }
        public string Name { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public LevelObjectProperties Properties { get; set; }
        public Pix2DLocatableObject Instantiate() { throw new NotImplementedException(); }
        public void ResetEntity() { throw new NotImplementedException(); }
    }//End class LevelObjectInstance
}
