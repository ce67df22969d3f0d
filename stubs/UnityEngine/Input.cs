// A stand-in for the Unity engine, which can't be had here: input is state that the driver sets
// each frame (keys going down and up, axes, touches); the game reads it as it reads Unity's.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Members here are numbered in order from zero, unlike Unity, where each key has a set code (A
    /// is 97, Backspace is 8), so casting a key to int gives other numbers.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Pause, CapsLock, Escape, Space, PageUp, PageDown, End, Home,
        LeftArrow, UpArrow, RightArrow, DownArrow, Insert, Delete,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadMultiply, KeypadPlus, KeypadMinus, KeypadPeriod, KeypadDivide, Period, Semicolon, Equals,
        Comma, Minus, Slash, LeftBracket, RightBracket, Quote, Backslash,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Numlock, ScrollLock,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
        JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static Touch[] currentTouches = new Touch[0];

        public static float GetAxis(string axisName)
        {
            // An axis that was never set gives 0 in this stub, unlike Unity, which throws an
            // ArgumentException for a name not set up as an axis.
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static bool anyKeyDown
        {
            get { return down.Count > 0; }
        }

        public static int touchCount
        {
            get { return currentTouches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])currentTouches.Clone(); }
        }

        public static Touch GetTouch(int index)
        {
            return currentTouches[index];
        }

        /* What the driver calls, in place of the devices. */

        /// <summary>
        /// Starts a frame: keys that went down or up last frame are no longer new.
        /// </summary>
        public static void BeginFrame()
        {
            down.Clear();
            up.Clear();
        }

        public static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown && held.Add(key)) down.Add(key);
            if (!isDown && held.Remove(key)) up.Add(key);
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void SetTouches(params Touch[] frameTouches)
        {
            if (frameTouches == null) frameTouches = new Touch[0];
            currentTouches = frameTouches;
        }

        public static void Reset()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            axes.Clear();
            currentTouches = new Touch[0];
        }
    }
}
