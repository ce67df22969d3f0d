/*
 * Three gesture kinds, numbered zero to two in the order listed.
 */
namespace PixelEngine
{
    public enum EPixGestureType
    {
        Tap,
        Move,
        Flick
    }
}
