// A stand-in for the Unity engine, which can't be had here: what the game logs is printed and
// kept, so a driver can show it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static readonly List<string> Lines = new List<string>();

        public static void Log(object message)
        {
            string line = "[" + Time.frameCount + "] " + message;
            Lines.Add(line);
            Console.WriteLine(line);
        }
    }
}
