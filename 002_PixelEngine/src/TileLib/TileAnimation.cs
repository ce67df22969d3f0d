namespace TileLib
{
    public class TileAnimation
    {
        public int YTileOffset { get; set; }
        public int XTileOffsetStart { get; set; }
        public int NumFrames { get; set; }
        public float SecondsPerFrame { get; set; }
    }//End class TileAnimation
}
