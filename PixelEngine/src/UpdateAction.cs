/*
 * Delegate type for callbacks given the seconds elapsed, as a float.
 */
namespace PixelEngine
{
    public delegate void UpdateAction(float secondsElapsed);
}
