namespace PixelEngine
{
    /// <summary>
    /// The engine-wide statics that callers reach as PixGameBase.X (or PixGame.X).
    /// </summary>
    public class PixGameBase
    {
        private static PixInputManager inputManager;
        public static PixInputManager InputManager
        {
            get { return inputManager; }
            protected set { inputManager = value; }
        }

        private static PixRandom random;
        public static PixRandom Random
        {
            get { return random; }
            protected set { random = value; }
        }

        private static float screenScale = 1;
        /// <summary>
        /// Screen pixels per game pixel, set by UnityHost.SetScreenScale (a whole number, 1 or more).
        /// </summary>
        public static float ScreenScale
        {
            get { return screenScale; }
            set { screenScale = value; }
        }

        private static bool supportsTouch;
        public static bool SupportsTouch
        {
            get { return supportsTouch; }
            set { supportsTouch = value; }
        }

        private static bool suppressDepthSort;
        /// <summary>
        /// True draws the queued images in call order instead of sorting the scene by depth.
        /// </summary>
        public static bool SuppressDepthSort
        {
            get { return suppressDepthSort; }
            set { suppressDepthSort = value; }
        }

        private static string websiteURL;
        public static string WebsiteURL
        {
            get { return websiteURL; }
            set { websiteURL = value; }
        }
    }//End class PixGameBase
}
