namespace PixelEngine
{
    public class PixGameBase
    {
        public static PixInputManager InputManager { get; protected set; }
        public static PixRandom Random { get; protected set; }
        public static float ScreenScale { get; set; }
        public static bool SupportsTouch { get; set; }
        public static bool SuppressDepthSort { get; set; }
        public static string WebsiteURL { get; set; }
    }//End class PixGameBase
}
