/*
 * Anything with a parameterless Draw; the interface says nothing about when it runs.
 */
namespace PixelEngine
{
    public interface IDrawable
    {
        void Draw();
    }
}
