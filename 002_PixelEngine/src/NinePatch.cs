using System;

namespace PixelEngine
{
    public class NinePatch : UIElementWrapper
    {
        public NinePatch(PixImage image) { Image = image; }
        public PixImage Image { get; set; }
        public void UpdateImage() { throw new NotImplementedException(); }
    }//End class NinePatch
}
