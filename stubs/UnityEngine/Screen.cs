// A stand-in for the Unity engine, which can't be had here: the screen's size and density and
// the frame clock are state that the driver sets.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 960;

        public static int height { get; set; } = 540;

        public static float dpi { get; set; } = 160;
    }

    public static class Time
    {
        public static float deltaTime { get; set; } = 1f / 60f;

        public static float time { get; set; }

        public static int frameCount { get; set; }
    }
}
