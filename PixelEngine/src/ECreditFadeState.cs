/*
 * Four distinct values, In through Between, numbered zero to three in order.
 */
namespace PixelEngine
{
    public enum ECreditFadeState
    {
        In,
        Show,
        Out,
        Between
    }
}
