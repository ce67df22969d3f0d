/*
 * Anything with a parameterless Initialize; no order of calls is set here.
 */
namespace PixelEngine
{
    public interface IInitializable
    {
        void Initialize();
    }
}
