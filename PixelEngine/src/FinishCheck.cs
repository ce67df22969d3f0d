/*
 * Delegate for a callback that takes a ScriptedSequence and returns a bool.
 */
namespace PixelEngine
{
    public delegate bool FinishCheck(ScriptedSequence sequence);
}
