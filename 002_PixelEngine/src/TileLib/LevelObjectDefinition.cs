using System;
using PixelEngine;

namespace TileLib
{
    public class LevelObjectDefinition
    {
        public static void AddDefinition(string name, LevelObjectDefinition definition) { throw new NotImplementedException(); }
        public static LevelObjectDefinition GetDefinition(string name) { throw new NotImplementedException(); }
        public Type ObjectType { get; set; }
        public string ImageName { get; set; }
        public int ImageSpriteWidth { get; set; }
        public int ImageSpriteHeight { get; set; }
        public int ImageSpriteFrame { get; set; }
        public Func<PixObject, LevelObjectInstance, Pix2DLocatableObject> InitializeAction { get; set; }
    }//End class LevelObjectDefinition
}
