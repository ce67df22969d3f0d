/*
 * Maps a logical input to one or more keys. Each key is converted to a Unity key, and a check
 * reports true if any key is held, went down this frame, or went up this frame.
 */
using UnityEngine;

namespace PixelEngine
{
    public class KeyMapping : IInputMapping
    {
        PixInputKey[] keys;

        public bool IsDown(PixInputManager inputManager)
        {
            // The loop returns at the first matching key, so an empty key array always gives
            // false.
            for(int i = 0; i < keys.Length; i++)
            {
                if(Input.GetKey(PixInputKeyConverter.ToNativeKey(keys[i])))
                    return true;
            }
            return false;
        }

        public bool WasPressed(PixInputManager inputManager)
        {
            for(int i = 0; i < keys.Length; i++)
            {
                if(Input.GetKeyDown(PixInputKeyConverter.ToNativeKey(keys[i])))
                    return true;
            }
            return false;
        }

        public bool WasReleased(PixInputManager inputManager)
        {
            for(int i = 0; i < keys.Length; i++)
            {
                if(Input.GetKeyUp(PixInputKeyConverter.ToNativeKey(keys[i])))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The params array is stored as given, so callers can pass keys directly.
        /// </summary>
        public KeyMapping(params PixInputKey[] keys)
        {
            this.keys = keys;
        }
    }
}
