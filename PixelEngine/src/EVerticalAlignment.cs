/*
 * Vertical placement modes; Middle is only another name for Center, so the two compare equal.
 */
namespace PixelEngine
{
    public enum EVerticalAlignment
    {
        Top,
        Bottom,
        Center,
        Stretch,
        Absolute,
        Middle = Center
    }
}
