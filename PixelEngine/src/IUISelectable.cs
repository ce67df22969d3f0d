namespace PixelEngine
{
    public interface IUISelectable
    {
        bool IsHighLighted { get; set; }
        void Select();
    }
}
