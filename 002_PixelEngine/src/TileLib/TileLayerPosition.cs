namespace TileLib
{
    public struct TileLayerPosition
    {
        public int TX;
        public int TY;
    }
}
