using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using UnityEngine;

namespace PixelEngine
{
    /// <summary>
    /// Named inputs. A name is down, pressed or released when any of its mappings (keys, pad
    /// buttons) is, or when a touch control pressed it with AddPressed. Axes add up their sources.
    ///
    /// Frame: the host calls Update at the start of every frame, before touches are handled and
    /// before the game updates. Touch controls press names with AddPressed every frame they are
    /// held; a touch name counts as pressed on the first frame it is held and as released on the
    /// first frame it is no longer held. ClearPressed consumes the frame's input: for the rest of
    /// the frame nothing is pressed, clicked or released, and the release of anything still held
    /// is ignored, so one press never acts twice across a state change.
    /// </summary>
    public class PixInputManager
    {
        private enum EMappingState
        {
            Down,
            Pressed,
            Released
        }

        private Dictionary<string, List<IInputMapping>> mappings = new Dictionary<string, List<IInputMapping>>();
        private Dictionary<string, List<IInputAxis>> axes = new Dictionary<string, List<IInputAxis>>();
        private List<ButtonMapping> buttonMappings = new List<ButtonMapping>();
        private Dictionary<Buttons, PixImage> buttonImages = new Dictionary<Buttons, PixImage>();

        // Names pressed by touch controls this frame and in the previous frame.
        private HashSet<string> touchPressed = new HashSet<string>();
        private HashSet<string> lastTouchPressed = new HashSet<string>();

        // Set by ClearPressed until the next frame starts.
        private bool pressedCleared;
        // Names held when ClearPressed ran; their release is not reported.
        private HashSet<string> releaseSuppressed = new HashSet<string>();
        private List<string> namesToCheck = new List<string>();

        private bool controllerUsed;

        /// <summary>
        /// Starts a new input frame.
        /// </summary>
        public void Update(float secondsElapsed)
        {
            HashSet<string> swap = lastTouchPressed;
            lastTouchPressed = touchPressed;
            touchPressed = swap;
            touchPressed.Clear();

            pressedCleared = false;

            for (int i = 0; i < buttonMappings.Count; i++)
            {
                buttonMappings[i].Update();
                if (buttonMappings[i].WasPressed(this))
                {
                    controllerUsed = true;
                }
            }

            // A suppressed name stays suppressed while held and through the frame it is released;
            // a new press makes it live again.
            if (releaseSuppressed.Count > 0)
            {
                namesToCheck.Clear();
                namesToCheck.AddRange(releaseSuppressed);
                foreach (string name in namesToCheck)
                {
                    bool stillHeld = AnyMapping(name, EMappingState.Down) && !AnyMapping(name, EMappingState.Pressed);
                    if (!stillHeld && !AnyMapping(name, EMappingState.Released) && !lastTouchPressed.Contains(name))
                    {
                        releaseSuppressed.Remove(name);
                    }
                }
            }
        }//End method Update

        /// <summary>
        /// The names the code reads without mapping them itself: menus, dialogs, cut scenes and
        /// the movement and look axes. The game adds its own names afterwards.
        /// </summary>
        public void AddDefaultMappings()
        {
            AddMapping("MenuUp", new KeyMapping(PixInputKey.Up));
            AddMapping("MenuUp", new ButtonMapping(Buttons.LeftThumbstickUp, Buttons.DPadUp));
            AddMapping("MenuDown", new KeyMapping(PixInputKey.Down));
            AddMapping("MenuDown", new ButtonMapping(Buttons.LeftThumbstickDown, Buttons.DPadDown));
            AddMapping("MenuLeft", new KeyMapping(PixInputKey.Left));
            AddMapping("MenuLeft", new ButtonMapping(Buttons.LeftThumbstickLeft, Buttons.DPadLeft));
            AddMapping("MenuRight", new KeyMapping(PixInputKey.Right));
            AddMapping("MenuRight", new ButtonMapping(Buttons.LeftThumbstickRight, Buttons.DPadRight));

            // Vertical lists (UIMenu) step with Next and Previous.
            AddMapping("MenuNext", new KeyMapping(PixInputKey.Down));
            AddMapping("MenuNext", new ButtonMapping(Buttons.LeftThumbstickDown, Buttons.DPadDown));
            AddMapping("MenuPrevious", new KeyMapping(PixInputKey.Up));
            AddMapping("MenuPrevious", new ButtonMapping(Buttons.LeftThumbstickUp, Buttons.DPadUp));

            AddMapping("MenuSelect", new KeyMapping(PixInputKey.Enter, PixInputKey.Space, PixInputKey.X));
            AddMapping("MenuSelect", new ButtonMapping(Buttons.A));
            AddMapping("MenuBack", new KeyMapping(PixInputKey.Escape, PixInputKey.Back));
            AddMapping("MenuBack", new ButtonMapping(Buttons.B));

            AddMapping("Continue", new KeyMapping(PixInputKey.Enter, PixInputKey.Space, PixInputKey.X));
            AddMapping("Continue", new ButtonMapping(Buttons.A));
            AddMapping("ContinueOrBack", new KeyMapping(PixInputKey.Enter, PixInputKey.Space, PixInputKey.X, PixInputKey.Escape, PixInputKey.Back));
            AddMapping("ContinueOrBack", new ButtonMapping(Buttons.A, Buttons.B));

            // Skips speech and cut scenes.
            AddMapping("Interrupt", new KeyMapping(PixInputKey.Space, PixInputKey.Enter, PixInputKey.X, PixInputKey.Escape));
            AddMapping("Interrupt", new ButtonMapping(Buttons.A, Buttons.B, Buttons.X, Buttons.Y));

            AddMapping("Pause", new KeyMapping(PixInputKey.Pause, PixInputKey.P));

            // Keyboard-only names the axes are built from, so the pad isn't counted twice.
            AddMapping("KeyMoveLeft", new KeyMapping(PixInputKey.Left));
            AddMapping("KeyMoveRight", new KeyMapping(PixInputKey.Right));
            AddMapping("KeyMoveUp", new KeyMapping(PixInputKey.Up));
            AddMapping("KeyMoveDown", new KeyMapping(PixInputKey.Down));
            AddMapping("KeyLookLeft", new KeyMapping(PixInputKey.J));
            AddMapping("KeyLookRight", new KeyMapping(PixInputKey.L));
            AddMapping("KeyLookUp", new KeyMapping(PixInputKey.I));
            AddMapping("KeyLookDown", new KeyMapping(PixInputKey.K));

            // Right and up are positive.
            AddAxis("MoveLeftRight", new InputAxis("KeyMoveLeft", "KeyMoveRight"));
            AddAxis("MoveLeftRight", new GamePadAxis(EGamePad.Left, EGamePadAxis.LeftRight, true));
            AddAxis("MoveUpDown", new InputAxis("KeyMoveDown", "KeyMoveUp"));
            AddAxis("MoveUpDown", new GamePadAxis(EGamePad.Left, EGamePadAxis.UpDown, true));
            AddAxis("LookLeftRight", new InputAxis("KeyLookLeft", "KeyLookRight"));
            AddAxis("LookLeftRight", new GamePadAxis(EGamePad.Right, EGamePadAxis.LeftRight, false));
            AddAxis("LookUpDown", new InputAxis("KeyLookDown", "KeyLookUp"));
            AddAxis("LookUpDown", new GamePadAxis(EGamePad.Right, EGamePadAxis.UpDown, false));
        }//End method AddDefaultMappings

        /// <summary>
        /// Mappings added under one name add up: any of them counts.
        /// </summary>
        public void AddMapping(string name, IInputMapping mapping)
        {
            List<IInputMapping> list;
            if (!mappings.TryGetValue(name, out list))
            {
                list = new List<IInputMapping>();
                mappings.Add(name, list);
            }
            list.Add(mapping);

            // Pad mappings are read once per frame; one instance may serve several names.
            ButtonMapping buttonMapping = mapping as ButtonMapping;
            if (buttonMapping != null && !buttonMappings.Contains(buttonMapping))
            {
                buttonMappings.Add(buttonMapping);
            }
        }

        public bool MappingExists(string name)
        {
            return mappings.ContainsKey(name);
        }

        /// <summary>
        /// Axes added under one name add up (a touch stick on top of keys and pad).
        /// </summary>
        public void AddAxis(string name, IInputAxis axis)
        {
            List<IInputAxis> list;
            if (!axes.TryGetValue(name, out list))
            {
                list = new List<IInputAxis>();
                axes.Add(name, list);
            }
            list.Add(axis);
        }

        /// <summary>
        /// The sum of the name's axis sources, clamped to -1..1; 0 for an unknown name.
        /// </summary>
        public float GetAxis(string name)
        {
            List<IInputAxis> list;
            if (!axes.TryGetValue(name, out list))
            {
                return 0;
            }

            float value = 0;
            for (int i = 0; i < list.Count; i++)
            {
                value += list[i].GetValue(this);
            }

            return PixUtil.Clamp(value, -1f, 1f);
        }

        /// <summary>
        /// Held now; ClearPressed doesn't change it.
        /// </summary>
        public bool IsDown(string name)
        {
            return AnyMapping(name, EMappingState.Down) || touchPressed.Contains(name);
        }

        /// <summary>
        /// Went down this frame (a key or pad button, or a touch control's first frame).
        /// </summary>
        public bool WasPressed(string name)
        {
            if (pressedCleared)
            {
                return false;
            }

            if (touchPressed.Contains(name) && !lastTouchPressed.Contains(name))
            {
                return true;
            }

            return AnyMapping(name, EMappingState.Pressed);
        }//End method WasPressed

        /// <summary>
        /// Went up this frame, unless it was held when ClearPressed last ran.
        /// </summary>
        public bool WasReleased(string name)
        {
            if (pressedCleared || releaseSuppressed.Contains(name))
            {
                return false;
            }

            if (lastTouchPressed.Contains(name) && !touchPressed.Contains(name))
            {
                return true;
            }

            return AnyMapping(name, EMappingState.Released);
        }

        /// <summary>
        /// What menus and dialogs read: the same as WasPressed (a click acts on the press).
        /// </summary>
        public bool WasClicked(string name)
        {
            return WasPressed(name);
        }

        /// <summary>
        /// A touch control holds the name down for this frame.
        /// </summary>
        public void AddPressed(string name)
        {
            touchPressed.Add(name);
        }

        /// <summary>
        /// Consumes this frame's input. Presses made in later frames count again.
        /// </summary>
        public void ClearPressed()
        {
            pressedCleared = true;

            foreach (string name in mappings.Keys)
            {
                if (AnyMapping(name, EMappingState.Down))
                {
                    releaseSuppressed.Add(name);
                }
            }

            foreach (string name in touchPressed)
            {
                releaseSuppressed.Add(name);
            }
        }//End method ClearPressed

        /// <summary>
        /// Whether the player gave any input this frame: includeKeys counts any key or pad button
        /// (and, in Unity, mouse button) going down; includeTouch counts any new touch. Callers that
        /// handle touches through a full-screen "Interrupt" button pass includeTouch false.
        /// </summary>
        public bool GetInitialInput(bool includeKeys, bool includeTouch)
        {
            if (pressedCleared)
            {
                return false;
            }

            if (includeKeys && Input.anyKeyDown)
            {
                return true;
            }

            if (includeTouch)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        return true;
                    }
                }
            }

            return false;
        }//End method GetInitialInput

        /// <summary>
        /// True once a mapped pad button or direction has been pressed; until then (and always
        /// without a pad) the keyboard or touch is the main input.
        /// </summary>
        public bool UseControllerAsPrimaryInput()
        {
            return controllerUsed;
        }

        public void SetButtonImage(Buttons button, PixImage image)
        {
            buttonImages[button] = image;
        }

        /// <summary>
        /// The prompt image of the first pad button mapped to the name that has one, or null (the
        /// callers then show text).
        /// </summary>
        public PixImage GetInputImage(string name)
        {
            List<IInputMapping> list;
            if (!mappings.TryGetValue(name, out list))
            {
                return null;
            }

            for (int i = 0; i < list.Count; i++)
            {
                ButtonMapping buttonMapping = list[i] as ButtonMapping;
                if (buttonMapping == null)
                {
                    continue;
                }

                Buttons[] buttons = buttonMapping.MappedButtons;
                for (int j = 0; j < buttons.Length; j++)
                {
                    PixImage image;
                    if (buttonImages.TryGetValue(buttons[j], out image) && image != null)
                    {
                        return image;
                    }
                }
            }

            return null;
        }//End method GetInputImage

        /// <summary>
        /// Whether any of the name's mappings is in the given state.
        /// </summary>
        private bool AnyMapping(string name, EMappingState state)
        {
            List<IInputMapping> list;
            if (mappings.TryGetValue(name, out list))
            {
                for (int i = 0; i < list.Count; i++)
                {
                    IInputMapping mapping = list[i];
                    bool inState;
                    switch (state)
                    {
                        case EMappingState.Down: inState = mapping.IsDown(this); break;
                        case EMappingState.Pressed: inState = mapping.WasPressed(this); break;
                        default: inState = mapping.WasReleased(this); break;
                    }

                    if (inState)
                    {
                        return true;
                    }
                }
            }

            return false;
        }//End method AnyMapping
    }//End class PixInputManager
}
