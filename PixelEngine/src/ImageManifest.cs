/*
 * Plain data records describing image assets. An ImageManifest holds a list of per-image entries,
 * each with a full width and height plus a used width and height. It also holds a list of sprite
 * sheets, each with its own size and a list of named sprites given by an offset and a size. Every
 * class has a public parameterless constructor and public read-write properties, the form that
 * XmlSerializer from the imported System.Xml.Serialization namespace works with.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PixelEngine
{
    /// <summary>
    /// One image's record. The two pairs of sizes are stored side by side, and nothing here relates
    /// UsedWidth or UsedHeight to ImageWidth or ImageHeight.
    /// </summary>
    public class ImageManifestEntry
    {
        private string imageName; // image name
         public string ImageName
        {
            get { return imageName; }
            set { imageName = value; }
        }

        private int imageWidth;  // image width
         public int ImageWidth
        {
            get { return imageWidth; }
            set { imageWidth = value; }
        }

        private int imageHeight; // image height
         public int ImageHeight
        {
            get { return imageHeight; }
            set { imageHeight = value; }
        }

        private int usedWidth; // used width
         public int UsedWidth
        {
            get { return usedWidth; }
            set { usedWidth = value; }
        }
        
        private int usedHeight; // used height
         public int UsedHeight
        {
            get { return usedHeight; }
            set { usedHeight = value; }
        }

    }//End class ImageManifestEntry

    public class ImageManifestSpriteSheet
    {
        private string spriteSheetName;
        public string SpriteSheetName
        {
            get { return spriteSheetName; }
            set { spriteSheetName = value; }
        }

        private int spriteSheetWidth;
        public int SpriteSheetWidth
        {
            get { return spriteSheetWidth; }
            set { spriteSheetWidth = value; }
        }

        private int spriteSheetHeight;
        public int SpriteSheetHeight
        {
            get { return spriteSheetHeight; }
            set { spriteSheetHeight = value; }
        }
        
        private List<ImageManifestSprite> sprites;
        public List<ImageManifestSprite> Sprites
        {
            get { return sprites; }
            set { sprites = value; }
        }

        /// <summary>
        /// Starts with an empty sprite list so sprites can be added at once. Assigning Sprites
        /// replaces the list, and the setter accepts null.
        /// </summary>
        public ImageManifestSpriteSheet()
        {
            Sprites = new List<ImageManifestSprite>();
        }
    }//End class ImageManifestSpriteSheet

    /// <summary>
    /// A sprite's record within a sheet: a name, an X and Y offset, and a width and height. The
    /// values are stored exactly as assigned.
    /// </summary>
    public class ImageManifestSprite
    {
        private string imageName; // image name
         public string ImageName
        {
            get { return imageName; }
            set { imageName = value; }
        }

        private int xOffset; // x offset
         public int XOffset
        {
            get { return xOffset; }
            set { xOffset = value; }
        }

        private int yOffset; //y offset
         public int YOffset
        {
            get { return yOffset; }
            set { yOffset = value; }
        }

        private int width; // width
         public int Width
        {
            get { return width; }
            set { width = value; }
        }

        private int height; // height
         public int Height
        {
            get { return height; }
            set { height = value; }
        }


    }//End class ImageManifestSprite

    public class ImageManifest
    {
        private List<ImageManifestEntry> entries;
        public List<ImageManifestEntry> Entries
        {
            get { return entries; }
            set { entries = value; }
        }

        private List<ImageManifestSpriteSheet> spriteSheets;
        public List<ImageManifestSpriteSheet> SpriteSheets
        {
            get { return spriteSheets; }
            set { spriteSheets = value; }
        }

        /// <summary>
        /// Both lists start empty rather than null, so a new manifest can be filled by adding to
        /// Entries and SpriteSheets directly.
        /// </summary>
        public ImageManifest()
        {
            Entries = new List<ImageManifestEntry>();
            SpriteSheets = new List<ImageManifestSpriteSheet>();

        }//End constructor

    }//End class ImageManifest

}//End namespace PixelEngine
