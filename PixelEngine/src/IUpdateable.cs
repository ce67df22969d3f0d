/*
 * Anything stepped forward by a given number of elapsed seconds.
 */
namespace PixelEngine
{
    public interface IUpdateable
    {
        void Update(float secondsElapsed);
    }
}
