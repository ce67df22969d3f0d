namespace PixelEngine
{
    /// <summary>
    /// The engine sets Invalid, Pressed, Moved, Held and Released. The other names are read by
    /// touch controls written against other naming schemes, and stand for the same values.
    /// </summary>
    public enum EPixTouchState
    {
        Invalid,
        Pressed,
        Moved,
        Held,
        Released,
        Cancelled = Invalid,
        Dragged = Moved,
        TouchCanceled = Invalid,
        TouchPressed = Pressed,
        TouchMoved = Moved,
        TouchDown = Held,
        TouchReleased = Released
    }
}
