// A stand-in for the Unity engine, which can't be had here: Resources.Load reads the Resources
// folder beside the program.
using System;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; set; }
        public byte[] bytes { get; set; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { throw new NotImplementedException(); }
    }
}
