// Starts Ascent without Unity: this program does Unity's part through the Unity stand-in. It sets
// the screen, adds AscentUnityHost to a GameObject, calls Start once and then, each frame, feeds the
// input script's keys and touches, calls Update and OnGUI with a fixed deltaTime, and writes the
// frames asked for as PNG. What the stand-in prints (sounds, addresses, logs) goes to stdout.
//
// Arguments (all optional): --width W --height H --dpi D --frames N --script FILE --save LIST
// --out DIR --data DIR
//
// Script: one event a line, '#' starts a comment; x and y are screen pixels, origin top-left:
//   <frame> key <KeyCode> down|up
//   <frame> touch <fingerId> down|move|up <x> <y>
//   <frame> pause | resume | quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace AscentPlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The screen keeps the stand-in's 960 x 540 at dpi 160 unless the arguments say otherwise.
            int frames = 800;
            string scriptPath = Path.Combine(AppContext.BaseDirectory, "start.txt");
            string saveList = "150,250,300,720,799";
            string outDir = "frames";
            string dataDir = null;

            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                if (value == null) return Usage("missing value after " + args[i]);
                switch (args[i])
                {
                    case "--width": Screen.width = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "--height": Screen.height = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "--dpi": Screen.dpi = float.Parse(value, CultureInfo.InvariantCulture); break;
                    case "--frames": frames = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "--script": scriptPath = value; break;
                    case "--save": saveList = value; break;
                    case "--out": outDir = value; break;
                    case "--data": dataDir = value; break;
                    default: return Usage("unknown argument " + args[i]);
                }
                i++;
            }

            HashSet<int> saveFrames = new HashSet<int>();
            foreach (string part in saveList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                saveFrames.Add(int.Parse(part.Trim(), CultureInfo.InvariantCulture));
            Dictionary<int, List<ScriptEvent>> script = ReadScript(scriptPath);

            // Without --data, a fresh folder: each run starts with no save.
            bool ownDataDir = dataDir == null;
            if (ownDataDir) dataDir = Path.Combine(Path.GetTempPath(), "ascent-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataDir);
            Directory.CreateDirectory(outDir);

            Application.persistentDataPath = dataDir;
            Time.deltaTime = 1f / 60f;
            Time.time = 0f;
            Time.frameCount = 0;
            Console.WriteLine("AscentPlayer " + Screen.width + "x" + Screen.height + " dpi " + Screen.dpi.ToString(CultureInfo.InvariantCulture)
                + ", " + frames + " frames, script " + scriptPath + ", data " + dataDir);

            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            AscentUnityHost host = new GameObject("Ascent").AddComponent<AscentUnityHost>();
            host.SendMessage("Start");

            // Touches held down, by finger: they stay Stationary until the script lifts them.
            SortedDictionary<int, Touch> touches = new SortedDictionary<int, Touch>();
            int saved = 0;
            int frame = 0;
            for (; frame < frames && !Application.QuitRequested; frame++)
            {
                Time.frameCount = frame;
                Time.time += Time.deltaTime;
                Input.BeginFrame();
                AgeTouches(touches);

                List<ScriptEvent> events;
                if (script.TryGetValue(frame, out events))
                    foreach (ScriptEvent e in events) Apply(e, host, touches);
                Input.SetTouches(new List<Touch>(touches.Values).ToArray());

                host.SendMessage("Update");
                Graphics.BeginFrame();
                host.SendMessage("OnGUI");

                if (saveFrames.Contains(frame))
                {
                    string path = Path.Combine(outDir, "frame-" + frame + ".png");
                    File.WriteAllBytes(path, Graphics.ScreenBuffer.EncodeToPNG());
                    Console.WriteLine("saved " + path);
                    saved++;
                }

                // As Unity does after Application.Quit, at the end of the frame.
                if (Application.QuitRequested) host.SendMessage("OnApplicationQuit");
            }

            if (ownDataDir) Directory.Delete(dataDir, true);
            Console.WriteLine("ran " + frame + " frames" + (Application.QuitRequested ? " (quit)" : "") + " in "
                + clock.Elapsed.TotalSeconds.ToString("0.0", CultureInfo.InvariantCulture) + " s, saved "
                + saved + " frames to " + outDir + ", " + Debug.Lines.Count + " lines printed");
            return 0;
        }//End method Main

        /// <summary>
        /// Touches that began or moved last frame are now Stationary; ended ones are gone.
        /// </summary>
        private static void AgeTouches(SortedDictionary<int, Touch> touches)
        {
            foreach (int finger in new List<int>(touches.Keys))
            {
                Touch touch = touches[finger];
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    touches.Remove(finger);
                }
                else
                {
                    touch.phase = TouchPhase.Stationary;
                    touches[finger] = touch;
                }
            }
        }

        /// <summary>
        /// One event of the input script: a key going down or up, a touch, pause, resume or quit.
        /// </summary>
        private sealed class ScriptEvent
        {
            public int frame;
            public string kind;
            public KeyCode key;
            public bool keyDown;
            public Touch touch;
        }

        private static void Apply(ScriptEvent e, AscentUnityHost host, SortedDictionary<int, Touch> touches)
        {
            switch (e.kind)
            {
                case "key": Input.SetKey(e.key, e.keyDown); break;
                case "touch": touches[e.touch.fingerId] = e.touch; break;
                case "pause": host.SendMessage("OnApplicationPause", true); break;
                case "resume": host.SendMessage("OnApplicationPause", false); break;
                case "quit": Application.Quit(); break;
            }
        }

        /// <summary>
        /// Reads the input script into its events by frame.
        /// </summary>
        private static Dictionary<int, List<ScriptEvent>> ReadScript(string path)
        {
            Dictionary<int, List<ScriptEvent>> script = new Dictionary<int, List<ScriptEvent>>();
            string[] lines = File.ReadAllLines(path);
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n];
                int comment = line.IndexOf('#');
                if (comment >= 0) line = line.Substring(0, comment);
                string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;

                ScriptEvent e = new ScriptEvent();
                e.kind = words.Length > 1 ? words[1] : "";
                string action = words.Length > 3 ? words[3] : "";
                bool valid = int.TryParse(words[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out e.frame);
                if (e.kind == "key")
                    valid = valid && words.Length == 4 && Enum.TryParse(words[2], out e.key) && (action == "down" || action == "up");
                else if (e.kind == "touch")
                    valid = valid && words.Length == 6 && (action == "down" || action == "move" || action == "up");
                else
                    valid = valid && words.Length == 2 && (e.kind == "pause" || e.kind == "resume" || e.kind == "quit");
                if (!valid) throw new FormatException(path + ":" + (n + 1) + ": not an event: " + lines[n]);

                e.keyDown = action == "down";
                if (e.kind == "touch")
                {
                    e.touch.fingerId = int.Parse(words[2], CultureInfo.InvariantCulture);
                    // Unity's touch positions have their origin at the bottom left, y up.
                    e.touch.position = new UnityEngine.Vector2(float.Parse(words[4], CultureInfo.InvariantCulture),
                        Screen.height - float.Parse(words[5], CultureInfo.InvariantCulture));
                    e.touch.phase = action == "down" ? TouchPhase.Began : action == "move" ? TouchPhase.Moved : TouchPhase.Ended;
                }
                if (!script.ContainsKey(e.frame)) script[e.frame] = new List<ScriptEvent>();
                script[e.frame].Add(e);
            }
            return script;
        }//End method ReadScript

        private static int Usage(string problem)
        {
            Console.Error.WriteLine(problem);
            Console.Error.WriteLine("usage: AscentPlayer [--width W] [--height H] [--dpi D] [--frames N] [--script FILE] [--save 60,300,599] [--out DIR] [--data DIR]");
            return 2;
        }
    }//End class Program
}
