using System;
using System.Collections.Generic;

namespace PixelEngine
{
    public class PixInputManager
    {
        public void AddDefaultMappings() { throw new NotImplementedException(); }
        public void AddMapping(string name, IInputMapping mapping) { throw new NotImplementedException(); }
        public bool MappingExists(string name) { throw new NotImplementedException(); }
        public void AddAxis(string name, IInputAxis axis) { throw new NotImplementedException(); }
        public float GetAxis(string name) { throw new NotImplementedException(); }
        public bool IsDown(string name) { throw new NotImplementedException(); }
        public bool WasPressed(string name) { throw new NotImplementedException(); }
        public bool WasReleased(string name) { throw new NotImplementedException(); }
        public bool WasClicked(string name) { throw new NotImplementedException(); }
        public void AddPressed(string name) { throw new NotImplementedException(); }
        public void ClearPressed() { throw new NotImplementedException(); }
        public bool GetInitialInput(bool includeTouch, bool includeKeys) { throw new NotImplementedException(); }
        public bool UseControllerAsPrimaryInput() { throw new NotImplementedException(); }
        public void SetButtonImage(Buttons button, PixImage image) { throw new NotImplementedException(); }
        public PixImage GetInputImage(string name) { throw new NotImplementedException(); }
    }//End class PixInputManager
}
