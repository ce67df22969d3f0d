/*
 * Reads one gamepad axis through Unity's named input axes. The stick (left or right) and the
 * direction (horizontal or vertical) are fixed at construction, and the D-pad can optionally serve
 * as a fallback.
 */
using UnityEngine;

namespace PixelEngine
{
    public class GamePadAxis : IInputAxis
    {
        private EGamePad gamePad;
        private EGamePadAxis gamePadAxis;
        private bool includeDPad;

        public GamePadAxis(EGamePad gamePad, EGamePadAxis gamePadAxis, bool includeDPad)
        {
            this.gamePad = gamePad;
            this.gamePadAxis = gamePadAxis;
            this.includeDPad = includeDPad;
        }

        public float GetValue(PixInputManager inputManager)
        {
            float axis = 0;

            // Any gamePad value other than Left reads the right stick.
            if(gamePad == EGamePad.Left)
            {
                if(gamePadAxis == EGamePadAxis.LeftRight)
                {
                    axis += Input.GetAxis("Axis Stick Horizontal");
                }
                else
                {
                    axis += Input.GetAxis("Axis Stick Vertical");
                }
            }
            else
            {
                if(gamePadAxis == EGamePadAxis.LeftRight)
                {
                    axis += Input.GetAxis("Axis Right Stick Horizontal");
                }
                else
                {
                    axis += Input.GetAxis("Axis Right Stick Vertical");
                }
            }

            // The D-pad is read only when the stick reads exactly 0, so a tilted stick always
            // wins. For example, stick 0 with the D-pad pushed left gives the D-pad's value, while
            // stick 0.3 ignores the D-pad.
            if(includeDPad && axis == 0)
            {
                if(gamePadAxis == EGamePadAxis.LeftRight)
                {
                    axis += Input.GetAxis("Axis DPad Horizontal");
                }
                else
                {
                    axis += Input.GetAxis("Axis DPad Vertical");
                }
            }

            return axis;
        }
    }
}
