namespace TileLib
{
    /// <summary>
    /// A tile found by a collision test: TX/TY are the tile's column and row in the tile set (TX
    /// selects a trigger action), X/Y its cell in the layer grid.
    /// </summary>
    public struct TileLayerPosition
    {
        public int TX;
        public int TY;
        public int X;
        public int Y;
    }
}
