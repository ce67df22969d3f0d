/*
 * Implemented by objects that are handed the other object of a collision through Collide.
 */
namespace PixelEngine
{
    public interface ICollisionReceiver
    {
        void Collide(PixCollidableObject otherObject);
    }
}
