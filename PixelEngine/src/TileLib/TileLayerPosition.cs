namespace TileLib
{
    /// <summary>
    /// A tile found by a collision test: TX is the tile's column in the tile set (it selects a
    /// trigger action), X/Y its cell in the layer grid.
    /// </summary>
    public struct TileLayerPosition
    {
        public int TX;
        public int X;
        public int Y;
    }
}
