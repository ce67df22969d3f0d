// A stand-in for the Unity engine, which can't be had here: the screen's size and density and
// the frame clock are state that the driver sets.
namespace UnityEngine
{
    public static class Screen
    {
        private static int screenWidth = 960;
        private static int screenHeight = 540;
        private static float screenDpi = 160;

        public static int width
        {
            get { return screenWidth; }
            set { screenWidth = value; }
        }

        public static int height
        {
            get { return screenHeight; }
            set { screenHeight = value; }
        }

        public static float dpi
        {
            get { return screenDpi; }
            set { screenDpi = value; }
        }
    }

    public static class Time
    {
        private static float frameDeltaTime = 1f / 60f;

        public static float deltaTime
        {
            get { return frameDeltaTime; }
            set { frameDeltaTime = value; }
        }

        public static float time { get; set; }

        public static int frameCount { get; set; }
    }
}
