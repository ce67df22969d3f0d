/*
 * The stick direction a GamePadAxis reads; ButtonMapping builds one axis of each kind per stick.
 */
namespace PixelEngine
{
    public enum EGamePadAxis
    {
        LeftRight,
        UpDown
    }
}
