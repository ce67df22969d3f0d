using System;
using PixelEngine;

namespace TileLib
{
    public class TileLayer
    {
        public float Depth { get; set; }
        public void Initialize() { throw new NotImplementedException(); }
        public void Scale() { throw new NotImplementedException(); }
        public void DeScale() { throw new NotImplementedException(); }
        public void Draw(PixColor tint, int xOffset, int yOffset) { throw new NotImplementedException(); }
        public int GetTile(int x, int y) { throw new NotImplementedException(); }
        public bool CheckCollision(PixCollidableObject entity, PixMask mask) { throw new NotImplementedException(); }
        public void CheckCollidingTiles(PixCollidableObject entity, PixMask mask, Action<TileLayerPosition> onTile) { throw new NotImplementedException(); }
        public void AccumulateCollisionCenter(PixCollidableObject entity, PixMask mask, ref float centerX, ref float centerY, ref int numPixels) { throw new NotImplementedException(); }
    }//End class TileLayer
}
