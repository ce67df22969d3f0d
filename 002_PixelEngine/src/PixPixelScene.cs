using System;

namespace PixelEngine
{
    public class PixPixelScene : PixScene
    {
        public PixCollidableObject CheckCollision(PixCollidableObject obj, string collisionGroup) { throw new NotImplementedException(); }
        public PixCollidableObject CheckCollision(PixCollidableObject obj, PixMask mask, string collisionGroup) { throw new NotImplementedException(); }
        public bool AccumulateIntersectionCenter(PixCollidableObject obj, PixMask mask, string collisionGroup, ref float centerX, ref float centerY, ref int numPixels, bool notifyReceivers) { throw new NotImplementedException(); }
    }//End class PixPixelScene
}
