/*
 * A UI item with a settable highlight flag and a Select action.
 */
namespace PixelEngine
{
    public interface IUISelectable
    {
        bool IsHighlighted { get; set; }
        void Select();
    }
}
