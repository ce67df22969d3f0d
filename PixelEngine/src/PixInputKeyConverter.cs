/*
 * Translates the engine's own key enumeration into Unity KeyCode values through one switch that
 * has a case for each supported key. The class holds no state, so calls need no setup or order,
 * and the same input always gives the same result. Keys with no case are rejected with an
 * exception instead of being passed through.
 */
using System;
using UnityEngine;

namespace PixelEngine {
	/// <summary>
	/// Maps engine key codes to Unity KeyCode values.
	/// </summary>
	public static class PixInputKeyConverter {
		/// <summary>
		/// Pure lookup with no side effects. For example, Enter yields KeyCode.Return and Left
		/// yields KeyCode.LeftArrow.
		/// </summary>
		public static KeyCode ToNativeKey(PixInputKey key) {
			KeyCode ret = KeyCode.None;
			switch (key) {
				// None has its own case, so it maps to KeyCode.None instead of reaching the
				// default branch and throwing.
				case PixInputKey.None: ret = KeyCode.None; break;
				// Several names differ between the two enums: Back becomes Backspace, Enter
				// becomes Return, and the four arrows gain an Arrow suffix in Unity.
				case PixInputKey.Back: ret = KeyCode.Backspace; break;
				case PixInputKey.Tab: ret = KeyCode.Tab; break;
				case PixInputKey.Enter: ret = KeyCode.Return; break;
				case PixInputKey.Pause: ret = KeyCode.Pause; break;
				case PixInputKey.CapsLock: ret = KeyCode.CapsLock; break;
				case PixInputKey.Escape: ret = KeyCode.Escape; break;
				case PixInputKey.Space: ret = KeyCode.Space; break;
				case PixInputKey.PageUp: ret = KeyCode.PageUp; break;
				case PixInputKey.PageDown: ret = KeyCode.PageDown; break;
				case PixInputKey.End: ret = KeyCode.End; break;
				case PixInputKey.Home: ret = KeyCode.Home; break;
				case PixInputKey.Left: ret = KeyCode.LeftArrow; break;
				case PixInputKey.Up: ret = KeyCode.UpArrow; break;
				case PixInputKey.Right: ret = KeyCode.RightArrow; break;
				case PixInputKey.Down: ret = KeyCode.DownArrow; break;
				case PixInputKey.Insert: ret = KeyCode.Insert; break;
				case PixInputKey.Delete: ret = KeyCode.Delete; break;
				// Letter keys share the same name in both enums, so A to Z map one-to-one.
				case PixInputKey.A: ret = KeyCode.A; break;
				case PixInputKey.B: ret = KeyCode.B; break;
				case PixInputKey.C: ret = KeyCode.C; break;
				case PixInputKey.D: ret = KeyCode.D; break;
				case PixInputKey.E: ret = KeyCode.E; break;
				case PixInputKey.F: ret = KeyCode.F; break;
				case PixInputKey.G: ret = KeyCode.G; break;
				case PixInputKey.H: ret = KeyCode.H; break;
				case PixInputKey.I: ret = KeyCode.I; break;
				case PixInputKey.J: ret = KeyCode.J; break;
				case PixInputKey.K: ret = KeyCode.K; break;
				case PixInputKey.L: ret = KeyCode.L; break;
				case PixInputKey.M: ret = KeyCode.M; break;
				case PixInputKey.N: ret = KeyCode.N; break;
				case PixInputKey.O: ret = KeyCode.O; break;
				case PixInputKey.P: ret = KeyCode.P; break;
				case PixInputKey.Q: ret = KeyCode.Q; break;
				case PixInputKey.R: ret = KeyCode.R; break;
				case PixInputKey.S: ret = KeyCode.S; break;
				case PixInputKey.T: ret = KeyCode.T; break;
				case PixInputKey.U: ret = KeyCode.U; break;
				case PixInputKey.V: ret = KeyCode.V; break;
				case PixInputKey.W: ret = KeyCode.W; break;
				case PixInputKey.X: ret = KeyCode.X; break;
				case PixInputKey.Y: ret = KeyCode.Y; break;
				case PixInputKey.Z: ret = KeyCode.Z; break;
				// Number pad keys map to Unity's separate Keypad codes. NumPad5 gives Keypad5, and
				// Add gives KeypadPlus, so they never match the main-row digit or minus keys.
				case PixInputKey.NumPad0: ret =KeyCode.Keypad0; break;
				case PixInputKey.NumPad1: ret =KeyCode.Keypad1; break;
				case PixInputKey.NumPad2: ret =KeyCode.Keypad2; break;
				case PixInputKey.NumPad3: ret =KeyCode.Keypad3; break;
				case PixInputKey.NumPad4: ret =KeyCode.Keypad4; break;
				case PixInputKey.NumPad5: ret =KeyCode.Keypad5; break;
				case PixInputKey.NumPad6: ret =KeyCode.Keypad6; break;
				case PixInputKey.NumPad7: ret =KeyCode.Keypad7; break;
				case PixInputKey.NumPad8: ret =KeyCode.Keypad8; break;
				case PixInputKey.NumPad9: ret =KeyCode.Keypad9; break;
				case PixInputKey.Multiply: ret =KeyCode.KeypadMultiply; break;
				case PixInputKey.Add: ret =KeyCode.KeypadPlus; break;
				case PixInputKey.Subtract: ret =KeyCode.KeypadMinus; break;
				case PixInputKey.Decimal: ret =KeyCode.KeypadPeriod; break;
				case PixInputKey.Divide: ret =KeyCode.KeypadDivide; break;
				// These Oem keys are named after a keyboard position but map to the Unity code for
				// the key's unshifted character, so OemSemicolon gives Semicolon.
				case PixInputKey.OemSemicolon: ret =KeyCode.Semicolon; break;
				// OemPlus is the plus/equals key, which Unity reports as Equals.
				case PixInputKey.OemPlus: ret =KeyCode.Equals; break;
				case PixInputKey.OemComma: ret =KeyCode.Comma; break;
				case PixInputKey.OemMinus: ret =KeyCode.Minus; break;
				case PixInputKey.OemPeriod: ret =KeyCode.Period; break;
				// OemQuestion sits on the same key as the slash, so it maps to Slash and not to a
				// question-mark code.
				case PixInputKey.OemQuestion: ret =KeyCode.Slash; break;
				case PixInputKey.OemOpenBrackets: ret = KeyCode.LeftBracket; break;
				case PixInputKey.OemCloseBrackets: ret = KeyCode.RightBracket; break;
				case PixInputKey.OemQuotes: ret = KeyCode.Quote; break;
				case PixInputKey.OemBackslash: ret = KeyCode.Backslash; break;
				// Function keys F1 to F12 keep the same names in both enums.
				case PixInputKey.F1: ret =KeyCode.F1; break;
				case PixInputKey.F2: ret =KeyCode.F2; break;
				case PixInputKey.F3: ret =KeyCode.F3; break;
				case PixInputKey.F4: ret =KeyCode.F4; break;
				case PixInputKey.F5: ret =KeyCode.F5; break;
				case PixInputKey.F6: ret =KeyCode.F6; break;
				case PixInputKey.F7: ret =KeyCode.F7; break;
				case PixInputKey.F8: ret =KeyCode.F8; break;
				case PixInputKey.F9: ret =KeyCode.F9; break;
				case PixInputKey.F10: ret =KeyCode.F10; break;
				case PixInputKey.F11: ret =KeyCode.F11; break;
				case PixInputKey.F12: ret =KeyCode.F12; break;
				// Unity spells this one Numlock, and Scroll becomes ScrollLock.
				case PixInputKey.NumLock: ret =KeyCode.Numlock; break;
				case PixInputKey.Scroll: ret =KeyCode.ScrollLock; break;
				// Left and right modifiers stay separate codes, so a caller that wants either
				// Shift key has to convert and check both.
				case PixInputKey.LeftShift: ret =KeyCode.LeftShift; break;
				case PixInputKey.RightShift: ret =KeyCode.RightShift; break;
				case PixInputKey.LeftControl: ret =KeyCode.LeftControl; break;
				case PixInputKey.RightControl: ret =KeyCode.RightControl; break;
				case PixInputKey.LeftAlt: ret =KeyCode.LeftAlt; break;
				case PixInputKey.RightAlt: ret =KeyCode.RightAlt; break;
				// Any key without a case here throws, so adding a key to the enum also needs a
				// case here.
				default: throw new Exception("Key not supported");
			}

			// Only reached when a case has assigned ret, because the default branch throws before
			// this point.
			return ret;
		}

	}
}
