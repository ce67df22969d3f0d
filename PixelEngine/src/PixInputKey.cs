/*
 * Names the keyboard keys the engine reads, from control keys through letters, keypad, punctuation
 * and function keys to the modifiers; PixInputManager maps them to input names through KeyMapping.
 */
namespace PixelEngine
{
    public enum PixInputKey
    {
        /// <summary>
        /// None is first, so it has the value 0 and is the default of an unset field.
        /// </summary>
        None, Back, Tab, Enter, Pause, CapsLock, Escape, Space, PageUp, PageDown, End, Home,
        Left, Up, Right, Down, Insert, Delete,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        NumPad0, NumPad1, NumPad2, NumPad3, NumPad4, NumPad5, NumPad6, NumPad7, NumPad8, NumPad9,
        Multiply, Add, Subtract, Decimal, Divide,
        OemSemicolon, OemPlus, OemComma, OemMinus, OemPeriod, OemQuestion, OemOpenBrackets,
        OemCloseBrackets, OemQuotes, OemBackslash,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, NumLock, Scroll,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt
    }
}
