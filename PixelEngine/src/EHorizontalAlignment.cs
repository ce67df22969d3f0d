/*
 * Horizontal placement modes; OptionsMenuItem sets Right on its value stack.
 */
namespace PixelEngine
{
    public enum EHorizontalAlignment
    {
        Left,
        Right,
        Center,
        Stretch,
        Absolute
    }
}
