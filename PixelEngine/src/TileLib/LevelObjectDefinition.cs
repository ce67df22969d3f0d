using System;
using System.Collections.Generic;
using PixelEngine;

namespace TileLib
{
    /// <summary>
    /// What a level object name in the room files stands for: the type to construct (or, when
    /// there is none, an action that builds the object) and the image the editor shows for it.
    /// </summary>
    public class LevelObjectDefinition
    {
        private static Dictionary<string, LevelObjectDefinition> definitions = new Dictionary<string, LevelObjectDefinition>();

        public static void AddDefinition(string name, LevelObjectDefinition definition)
        {
            definitions[name] = definition;
        }

        public static LevelObjectDefinition GetDefinition(string name)
        {
            return definitions[name];
        }

        public Type ObjectType { get; set; }
        public string ImageName { get; set; }
        public int ImageSpriteWidth { get; set; }
        public int ImageSpriteHeight { get; set; }
        public int ImageSpriteFrame { get; set; }
        public Func<PixObject, LevelObjectInstance, Pix2DLocatableObject> InitializeAction { get; set; }
    }//End class LevelObjectDefinition
}
