using System;

namespace PixelEngine
{
    public class ButtonMapping : IInputMapping
    {
        public ButtonMapping(params Buttons[] buttons) { }
        public bool IsDown(PixInputManager inputManager) { throw new NotImplementedException(); }
        public bool WasPressed(PixInputManager inputManager) { throw new NotImplementedException(); }
        public bool WasReleased(PixInputManager inputManager) { throw new NotImplementedException(); }
    }
}
