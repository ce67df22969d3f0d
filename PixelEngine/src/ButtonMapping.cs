using Microsoft.Xna.Framework.Input;
using UnityEngine;

namespace PixelEngine
{
    /// <summary>
    /// Gamepad counterpart of KeyMapping: any of its buttons counts. Face buttons are Unity joystick
    /// buttons (A=0, B=1, X=2, Y=3, Back=6, Start=7, the common Xbox layout); stick and D-pad
    /// directions are Unity axes that count as down past 0.5. The state is read once per frame by
    /// Update, which the input manager calls at the start of every frame.
    /// </summary>
    public class ButtonMapping : IInputMapping
    {
        private const float DirectionThreshold = 0.5f;

        // The sticks alone. GamePadAxis reads the D-pad only in place of a stick at exactly 0, not
        // on its own, so the D-pad directions read their axes themselves.
        private static GamePadAxis leftStickX = new GamePadAxis(EGamePad.Left, EGamePadAxis.LeftRight, false);
        private static GamePadAxis leftStickY = new GamePadAxis(EGamePad.Left, EGamePadAxis.UpDown, false);
        private static GamePadAxis rightStickX = new GamePadAxis(EGamePad.Right, EGamePadAxis.LeftRight, false);
        private static GamePadAxis rightStickY = new GamePadAxis(EGamePad.Right, EGamePadAxis.UpDown, false);

        private Buttons[] buttons;
        // Last frame's state of each direction button; Unity only reports edges for real buttons.
        private bool[] directionWasDown;

        private bool isDown;
        private bool wasPressed;
        private bool wasReleased;

        public ButtonMapping(params Buttons[] buttons)
        {
            this.buttons = buttons;
            this.directionWasDown = new bool[buttons.Length];
        }

        /// <summary>
        /// The mapped buttons, in the order given (GetInputImage uses the first with an image).
        /// </summary>
        internal Buttons[] MappedButtons
        {
            get { return buttons; }
        }

        public bool IsDown(PixInputManager inputManager)
        {
            return isDown;
        }

        public bool WasPressed(PixInputManager inputManager)
        {
            return wasPressed;
        }

        public bool WasReleased(PixInputManager inputManager)
        {
            return wasReleased;
        }

        /// <summary>
        /// Reads the pad for this frame. Called exactly once per frame by PixInputManager.Update.
        /// </summary>
        internal void Update()
        {
            isDown = false;
            wasPressed = false;
            wasReleased = false;

            for (int i = 0; i < buttons.Length; i++)
            {
                Buttons button = buttons[i];
                KeyCode key = GetKeyCode(button);

                if (key != KeyCode.None)
                {
                    isDown |= Input.GetKey(key);
                    wasPressed |= Input.GetKeyDown(key);
                    wasReleased |= Input.GetKeyUp(key);
                }
                else
                {
                    bool down = IsDirectionDown(button);
                    isDown |= down;
                    wasPressed |= down && !directionWasDown[i];
                    wasReleased |= !down && directionWasDown[i];
                    directionWasDown[i] = down;
                }
            }
        }//End method Update

        private static KeyCode GetKeyCode(Buttons button)
        {
            switch (button)
            {
                case Buttons.A: return KeyCode.JoystickButton0;
                case Buttons.B: return KeyCode.JoystickButton1;
                case Buttons.X: return KeyCode.JoystickButton2;
                case Buttons.Y: return KeyCode.JoystickButton3;
                case Buttons.Back: return KeyCode.JoystickButton6;
                case Buttons.Start: return KeyCode.JoystickButton7;
            }

            return KeyCode.None;
        }

        /// <summary>
        /// Up and right are positive, as GamePadAxis assumes.
        /// </summary>
        private static bool IsDirectionDown(Buttons button)
        {
            switch (button)
            {
                case Buttons.DPadUp: return Input.GetAxis("Axis DPad Vertical") > DirectionThreshold;
                case Buttons.DPadDown: return Input.GetAxis("Axis DPad Vertical") < -DirectionThreshold;
                case Buttons.DPadLeft: return Input.GetAxis("Axis DPad Horizontal") < -DirectionThreshold;
                case Buttons.DPadRight: return Input.GetAxis("Axis DPad Horizontal") > DirectionThreshold;
                case Buttons.LeftThumbstickUp: return leftStickY.GetValue(null) > DirectionThreshold;
                case Buttons.LeftThumbstickDown: return leftStickY.GetValue(null) < -DirectionThreshold;
                case Buttons.LeftThumbstickLeft: return leftStickX.GetValue(null) < -DirectionThreshold;
                case Buttons.LeftThumbstickRight: return leftStickX.GetValue(null) > DirectionThreshold;
                case Buttons.RightThumbstickUp: return rightStickY.GetValue(null) > DirectionThreshold;
                case Buttons.RightThumbstickDown: return rightStickY.GetValue(null) < -DirectionThreshold;
                case Buttons.RightThumbstickLeft: return rightStickX.GetValue(null) < -DirectionThreshold;
                case Buttons.RightThumbstickRight: return rightStickX.GetValue(null) > DirectionThreshold;
            }

            return false;
        }
    }//End class ButtonMapping
}
