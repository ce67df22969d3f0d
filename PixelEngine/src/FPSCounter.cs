/*
 * Turns frame durations into two frame-rate readings that refresh once per window. RegisterFrame
 * is meant to be called once per frame. When the summed time passes WindowSeconds, it publishes
 * AverageFPS and LongestFPS and starts a new window. Both readings are 0 until the first window
 * closes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;


namespace PixelEngine
{
    public class FPSCounter
    {
        private float windowSeconds = 0.25f; // 4 updates per second

        public float WindowSeconds
        {
            get { return windowSeconds; }
            set { windowSeconds = value; }
        }

        private float averageFPS = 0;

        public float AverageFPS
        {
            get { return averageFPS; }
        }

        private float longestFPS = 0;

        public float LongestFPS
        {
            get { return longestFPS; }
        }

        private int framesInWindow = 0;
        private float secondsElapsedInWindow = 0;

        private float longestSoFar = 0;

        public void RegisterFrame(float secondsElapsed)
        {
            if (secondsElapsed > longestSoFar) longestSoFar = secondsElapsed;

            framesInWindow++;
            secondsElapsedInWindow += secondsElapsed;

            if (secondsElapsedInWindow > windowSeconds)
            {
                // For example, with 0.02 s frames and the 0.25 s window, the window closes on the
                // 13th frame (0.26 s): 0.26 / 13 = 0.02 s, giving 50 fps.
                float average = secondsElapsedInWindow / framesInWindow;

                averageFPS = 1 / average;
                // The slowest frame's duration turned into a rate, so this is the worst-case frame
                // rate of the window.
                longestFPS = 1 / longestSoFar;

                framesInWindow = 0;
                secondsElapsedInWindow = 0;
                longestSoFar = 0;

            }

        }//End method RegisterFrame

    }//End class FPSCounter

}
