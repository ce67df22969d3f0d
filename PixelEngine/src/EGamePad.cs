/*
 * Which stick a GamePadAxis reads; ButtonMapping builds axes for both Left and Right.
 */
namespace PixelEngine
{
    public enum EGamePad
    {
        Left,
        Right
    }
}
