using System;

namespace TileLib
{
    public class LevelObjectProperties
    {
        public string GetProperty(string name) { throw new NotImplementedException(); }
        public bool PropertyExists(string name) { throw new NotImplementedException(); }
        public bool TryGetProperty(string name, out int value) { throw new NotImplementedException(); }
        public bool TryGetProperty(string name, out float value) { throw new NotImplementedException(); }
    }//End class LevelObjectProperties
}
