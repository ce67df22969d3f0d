/*
 * ObtainPixObject hands out a PixObject, and ReleasePixObject takes one back.
 */
namespace PixelEngine
{
    public interface IPixObjectPool
    {
        PixObject ObtainPixObject();
        void ReleasePixObject(PixObject obj);
    }
}
