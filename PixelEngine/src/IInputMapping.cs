/*
 * ButtonMapping implements these queries, answering from state its Update caches once per frame.
 */
namespace PixelEngine
{
    public interface IInputMapping
    {
        bool IsDown(PixInputManager inputManager);
        bool WasPressed(PixInputManager inputManager);
        bool WasReleased(PixInputManager inputManager);
    }
}
