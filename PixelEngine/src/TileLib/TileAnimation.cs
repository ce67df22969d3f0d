namespace TileLib
{
    /// <summary>
    /// A run of NumFrames tiles along tile row YTileOffset, starting at column XTileOffsetStart;
    /// every tile of the run shows the frame the run's clock is on.
    /// </summary>
    public class TileAnimation
    {
        public int YTileOffset { get; set; }
        public int XTileOffsetStart { get; set; }
        public int NumFrames { get; set; }
        public float SecondsPerFrame { get; set; }

        private float seconds = 0;

        private int currentFrame = 0;
        internal int CurrentFrame
        {
            get { return currentFrame; }
        }

        internal void Update(float secondsElapsed)
        {
            // The clock wraps at one full cycle so it never grows large enough to lose precision.
            seconds = (seconds + secondsElapsed) % (SecondsPerFrame * NumFrames);
            currentFrame = (int)(seconds / SecondsPerFrame) % NumFrames;
        }
    }//End class TileAnimation
}
