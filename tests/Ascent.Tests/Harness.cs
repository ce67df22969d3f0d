using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PixelEngine;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ascent.Tests
{
    /// <summary>
    /// Starts the game once per test process, as examples/AscentPlayer does, and records the boot
    /// (logo, intro, title, new game) for the tests of those jobs.
    /// </summary>
    public class GameFixture
    {
        public static AscentUnityHost Host;
        public static List<string> Boot = new List<string>();
        public static int LogoEndFrame = -1;
        public static bool TitleShown;
        public static string Caption;

        public GameFixture()
        {
            if (Host != null) return;
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ascent-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Application.persistentDataPath);
            Screen.width = 960;
            Screen.height = 540;
            Screen.dpi = 160;
            Time.deltaTime = 1f / 60f;
            Host = new GameObject("Ascent").AddComponent<AscentUnityHost>();
            Host.SendMessage("Start");
            Boot.Add("state " + PixGame.Instance.CurrentGameState.Name);

            // The logo runs out on its own (about 9 s).
            int start = G.Frame;
            G.StepUntil(() => PixGame.Instance.CurrentGameState.Name == "InGame", 700);
            LogoEndFrame = G.Frame - start;
            // Captions: three presses skip to the logo and its prompt; the fourth starts a new game.
            G.Tap(KeyCode.Return, 20);
            Caption = G.SceneText();
            for (int i = 0; i < 2; i++) G.Tap(KeyCode.Return, 20);
            TitleShown = G.Objects<PixText>().Any(t => t.Text == "Tap to Start");
            G.Tap(KeyCode.Return, 5);
            Boot.AddRange(Debug.Lines);
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    /// <summary>
    /// Drives frames (input, Update, drawing) and reads back what the game shows and prints.
    /// </summary>
    public static class G
    {
        public static int Frame;
        static List<KeyValuePair<KeyCode, bool>> pending = new List<KeyValuePair<KeyCode, bool>>();
        static Touch[] touches = new Touch[0];

        public static AscentGame Game { get { return AscentGame.Instance; } }
        public static InGameState InGame { get { return InGameState.Instance; } }
        public static Player Player { get { return InGameState.Instance.Player; } }
        public static string State { get { return PixGame.Instance.CurrentGameState.Name; } }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Time.frameCount = Frame++;
                Time.time += Time.deltaTime;
                Input.BeginFrame();
                foreach (KeyValuePair<KeyCode, bool> k in pending) Input.SetKey(k.Key, k.Value);
                pending.Clear();
                Input.SetTouches(touches);
                touches = new Touch[0];
                GameFixture.Host.SendMessage("Update");
                Graphics.BeginFrame();
                GameFixture.Host.SendMessage("OnGUI");
            }
        }

        public static bool StepUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                Step();
            }
            return done();
        }

        public static void Down(KeyCode key) { pending.Add(new KeyValuePair<KeyCode, bool>(key, true)); }
        public static void Up(KeyCode key) { pending.Add(new KeyValuePair<KeyCode, bool>(key, false)); }

        /// <summary>Key down for one frame, up the next, then settle frames.</summary>
        public static void Tap(KeyCode key, int settle = 2)
        {
            Down(key); Step();
            Up(key); Step(settle);
        }

        /// <summary>One finger for the next frame; x, y in screen pixels from the top left.</summary>
        public static void Touch(TouchPhase phase, float x, float y)
        {
            Touch t = new Touch();
            t.fingerId = 1;
            t.phase = phase;
            t.position = new UnityEngine.Vector2(x, Screen.height - y);
            touches = new Touch[] { t };
        }

        public static void TapAt(float x, float y)
        {
            Touch(TouchPhase.Began, x, y); Step();
            Touch(TouchPhase.Ended, x, y); Step(2);
        }

        public static void Hold(KeyCode key, int frames)
        {
            Down(key); Step(frames);
            Up(key); Step();
        }

        /// <summary>Lines the stand-in printed since mark (Debug.Lines.Count).</summary>
        public static List<string> Lines(int mark)
        {
            return Debug.Lines.Skip(mark).ToList();
        }

        public static int Mark { get { return Debug.Lines.Count; } }

        /// <summary>Texts of the visible interface (text blocks and buttons).</summary>
        public static List<string> Texts()
        {
            List<string> texts = new List<string>();
            Collect(PixGame.Instance.UserInterface.RootUIElement, texts);
            return texts;
        }

        public static string AllText() { return string.Join("\n", Texts()); }

        /// <summary>Texts drawn in the scene (captions, chapter text).</summary>
        public static string SceneText() { return string.Join("\n", Objects<PixText>().Select(t => t.Text)); }

        static void Collect(UIElement e, List<string> texts)
        {
            if (e == null || !e.Visible) return;
            if (e is TextBlock) texts.Add((e as TextBlock).Text);
            if (e is TextTouchButton) texts.Add((e as TextTouchButton).Text);
            if (e is ListUIElement) foreach (UIElement c in (e as ListUIElement).Children.ToList()) Collect(c, texts);
            if (e is UIElementWrapper) Collect((e as UIElementWrapper).Child, texts);
        }

        /// <summary>Live pixel particles (deaths, breaking ledges, geysers).</summary>
        public static int Particles()
        {
            var field = typeof(PixelParticleSystem).GetField("particleSystem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            return ((PixParticleSystem)field.GetValue(InGame.PixelParticleSystem)).ActiveParticles.Count();
        }

        /// <summary>Objects of the current room in the scene.</summary>
        public static List<T> Objects<T>()
        {
            var field = typeof(PixScene).GetField("objects", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            List<T> found = new List<T>();
            foreach (PixObject o in (ThreadSafeList<PixObject>)field.GetValue(PixGame.Instance.Scene))
                if (o is T) found.Add((T)(object)o);
            return found;
        }

        /// <summary>
        /// Wipes the save and restarts (RestartGame(true)), sets the given save keys, then starts
        /// through the title: with a room the game continues there (paused menu, closed here),
        /// otherwise a new game starts.
        /// </summary>
        public static void Restart(int roomX = -1, int roomY = 0, params string[] keys)
        {
            pending.Clear();
            Input.Reset();
            touches = new Touch[0];
            while (InGame.NumPopups > 0) InGame.ClosePopup();
            while (State != "InGame") PixGame.Instance.PopGameState();
            InGame.CloseText();
            // A hero who just died is still counting down to his respawn; let it finish.
            StepUntil(() => Player.Visible, 100);
            // At the title (after an ending) no room is current yet: start one first.
            for (int i = 0; i < 20 && Game.CurrentRoom == null; i++) Tap(KeyCode.Return, 2);
            InGame.RestartGame(true);
            foreach (string k in keys)
            {
                string[] kv = k.Split('=');
                PixSaveState.SetInt(kv[0], kv.Length > 1 ? int.Parse(kv[1]) : 1);
            }
            if (roomX >= 0)
            {
                TileLib.LevelObjectInstance hero = Game.Rooms[roomX, roomY].LevelObjects.First(o => o.DefinitionName == "Hero");
                PixSaveState.SetInt("RoomX", roomX);
                PixSaveState.SetInt("RoomY", roomY);
                PixSaveState.SetInt("CheckpointX", hero.X);
                PixSaveState.SetInt("CheckpointY", hero.Y);
            }
            Step(2);
            Tap(KeyCode.Return, 2);
            if (roomX >= 0)
            {
                Assert.Equal("PauseMenu", State);
                Tap(KeyCode.Escape, 2);
            }
        }

        public static void Place(float x, float y)
        {
            Player.X = x;
            Player.Y = y;
            Player.DX = 0;
            Player.DY = 0;
        }

        public static int S { get { return PixGame.PixelScale; } }
    }
}
