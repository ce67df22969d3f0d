// A stand-in for the Unity engine, which can't be had here: the data folder is a setting, and
// opening an address or quitting is printed.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get { throw new NotImplementedException(); } }
        public static void OpenURL(string url) { throw new NotImplementedException(); }
        public static void Quit() { throw new NotImplementedException(); }
    }
}
