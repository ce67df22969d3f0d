/*
 * One float read with a PixInputManager; its range is left to implementers.
 */
namespace PixelEngine
{
    public interface IInputAxis
    {
        float GetValue(PixInputManager inputManager);
    }
}
