/*
 * Turns two named digital inputs, checked through the given PixInputManager, into a single axis
 * value.
 */
using UnityEngine;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public class InputAxis : IInputAxis
    {
        string upName;
        string downName;

        /// <summary>
        /// The down name comes first in the argument list.
        /// </summary>
        public InputAxis(string downName, string upName)
        {
            this.upName = upName;
            this.downName = downName;
        }

        public float GetValue(PixInputManager inputManager)
        {
            // The result is -1, 0 or 1, and holding both inputs gives 0.
            float axis = 0;

            if(inputManager.IsDown(upName))
            {
                axis++;
            }
            
            if(inputManager.IsDown(downName))
            {
                axis--;
            }

            return axis;
        }
    }
}
