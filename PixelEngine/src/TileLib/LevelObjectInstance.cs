using System;
using PixelEngine;

namespace TileLib
{
    /// <summary>
    /// One placed level object of a room file: a definition name, an optional object name, a
    /// position and optional properties.
    /// </summary>
    public class LevelObjectInstance
    {
        private string definitionName;
        public string DefinitionName
        {
            get { return definitionName; }
            set { definitionName = value; }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private int x;
        public int X
        {
            get { return x; }
            set { x = value; }
        }

        private int y;
        public int Y
        {
            get { return y; }
            set { y = value; }
        }

        private LevelObjectProperties properties;
        public LevelObjectProperties Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        /// <summary>
        /// The object Instantiate built, kept so ResetEntity can put it back.
        /// </summary>
        private Pix2DLocatableObject instance;

        /// <summary>
        /// Builds the definition's object at X, Y (already scaled by the room) and hands it the
        /// properties. Definitions without a type use their InitializeAction; with neither (the
        /// Hero marker) nothing is built and null is returned.
        /// </summary>
        public Pix2DLocatableObject Instantiate()
        {
            LevelObjectDefinition definition = LevelObjectDefinition.GetDefinition(definitionName);

            instance = null;
            if (definition.ObjectType != null)
            {
                instance = Activator.CreateInstance(definition.ObjectType) as Pix2DLocatableObject;
            }
            else if (definition.InitializeAction != null)
            {
                // No object was constructed to pass along, so the first argument is null.
                instance = definition.InitializeAction(null, this);
            }

            if (instance != null)
            {
                instance.X = x;
                instance.Y = y;

                if (instance is ILevelPropertyObject)
                {
                    (instance as ILevelPropertyObject).SetProperties(properties != null ? properties : new LevelObjectProperties());
                }
            }

            return instance;
        }//End method Instantiate

        /// <summary>
        /// On restart: puts the built object back where the level placed it, at rest. Builds
        /// nothing (objects count their constructions).
        /// </summary>
        public void ResetEntity()
        {
            if (instance != null)
            {
                instance.X = x;
                instance.Y = y;

                if (instance is PixEntity)
                {
                    (instance as PixEntity).DX = 0;
                    (instance as PixEntity).DY = 0;
                }
            }
        }//End method ResetEntity
    }//End class LevelObjectInstance
}
