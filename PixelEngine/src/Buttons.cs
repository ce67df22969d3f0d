namespace PixelEngine
{
    public enum Buttons
    {
        A, B, X, Y, Back, Start, DPadUp, DPadDown, DPadLeft, DPadRight,
        LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight,
        RightStickUp, RightStickDown, RightStickLeft, RightStickRight
    }
}
