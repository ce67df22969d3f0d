/*
 * Exercises the game's user interface end to end: each fact calls G.Restart, then drives keys, pad
 * buttons, stick axes, touches or host messages, and asserts on the state name, the pause flag,
 * the on-screen text, the save keys and the logged lines. Log checks take G.Mark before an action
 * and pass it to Printed afterwards. PauseMenuSelect relies on the pause menu opening on its first
 * item, in the item order checked in J21. Facts in the shared Game collection run serially, so
 * these facts put back globals they change, such as the volume and the stick axis.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PixelEngine;
using UnityEngine;
using Xunit;

namespace Ascent.Tests
{
    /// <summary>J20-J32: camera, menus, touch and pad input, popups, sound, trial, lifecycle, ending.</summary>
    [Collection("Game")]
    public class UiTests
    {
        /// <summary>
        /// True when any string that G.Lines returns for the mark contains text as a substring;
        /// callers take the mark just before the action whose sound or call they check.
        /// </summary>
        static bool Printed(int mark, string text) { return G.Lines(mark).Any(l => l.Contains(text)); }

        /// <summary>Opens the pause menu and selects the item at index (Resume 0 ... Exit 8).</summary>
        static void PauseMenuSelect(int index)
        {
            G.Tap(KeyCode.Escape);
            // Worked example: index 7 taps Down seven times, moving from Resume past Map, Options,
            // About, Buy Now, More Games and Rate to Restart; index 8 reaches Exit.
            for (int i = 0; i < index; i++) G.Tap(KeyCode.DownArrow);
            G.Tap(KeyCode.Return);
        }

        [Fact]
        public void J20_CameraFollowsEasingLooksWithKeysAndShakeOnlyMovesTheDraw()
        {
            G.Restart(6, 4);
            // The camera starts at 0, so the 30-frame hold alone must bring it into 140 to 160.
            Assert.Equal(0, PixGame.Instance.CameraX);
            G.Hold(KeyCode.L, 30);
            Assert.InRange(PixGame.Instance.CameraX, 140, 160);

            // The hero is moved far right and only two frames pass, so CameraX still below 200
            // shows gradual following.
            G.Place(1100, 585);
            G.Step(2);
            Assert.True(PixGame.Instance.CameraX < 200, "eases, doesn't snap");
            G.Step(150);
            // After 150 more frames CameraX must lie in 286 to 288, which is 1248 - 960 less a
            // tolerance of 2, up to 1248 - 960 itself, so it settles without overshooting.
            Assert.InRange(PixGame.Instance.CameraX, 1248 - 960 - 2, 1248 - 960);

            G.Game.ShakeCamera(30, 30, 0.5f);
            // CameraX is captured after the shake starts; it must be unchanged three steps later,
            // so the shake may only offset drawing.
            float camera = PixGame.Instance.CameraX;
            G.Step(3);
            Assert.Equal(camera, PixGame.Instance.CameraX);
        }

        [Fact]
        public void J21_PauseMenuListsEveryItemPausesAndRestartWipesTheSave()
        {
            G.Restart(6, 4, "Boots");
            int mark = G.Mark;
            G.Tap(KeyCode.Escape);
            Assert.Equal("PauseMenu", G.State);
            Assert.True(PixGame.Instance.Paused);
            // The menu-open sound is checked against the mark taken before Escape.
            Assert.True(Printed(mark, "play MenuSelect"));
            List<string> texts = G.Texts();
            foreach (string item in new[] { "Resume", "Map", "Options", "About", "Buy Now", "More Games", "Rate", "Restart", "Exit" })
                Assert.Contains(item, texts);
            // The shrine counter is matched as one exact string that includes its newline.
            Assert.Contains("Lesser Shrines\n0 of 5", texts);
            // Tab also closes the pause menu and unpauses.
            G.Tap(KeyCode.Tab);
            Assert.Equal("InGame", G.State);
            Assert.False(PixGame.Instance.Paused);

            // "No" (MenuBack) closes only the question: the dialog takes the key before the menu.
            PauseMenuSelect(7);
            G.Tap(KeyCode.Escape, 5);
            Assert.Equal("PauseMenu", G.State);
            Assert.DoesNotContain("Are you sure you want to restart?", G.AllText());
            G.Tap(KeyCode.Tab, 5);

            PauseMenuSelect(7);
            Assert.Contains("Are you sure you want to restart?", G.AllText());
            // Space confirms the question: the state returns to InGame and the Boots key passed to
            // Restart is erased.
            G.Tap(KeyCode.Space, 5);
            Assert.Equal("InGame", G.State);
            Assert.False(PixSaveState.HasKey("Boots"));
            // Right after the wipe the session must not be both loaded and in play; the following
            // Return tap must lead to IntroInitial, unpaused.
            Assert.False(G.Game.CurrentRoom != null && G.InGame.InGame);
            G.Tap(KeyCode.Return, 5);
            Assert.Equal("IntroInitial", G.Game.CurrentRoom.Name);
            Assert.False(PixGame.Instance.Paused);

            G.Restart(6, 4);
            PauseMenuSelect(8);
            mark = G.Mark;
            // Exit is checked with a held Space: no Quit line may be logged during the three steps
            // it is down, and one must appear one step after release.
            G.Down(KeyCode.Space);
            G.Step(3);
            Assert.False(Printed(mark, "Quit"), "exit waits for the release");
            G.Up(KeyCode.Space);
            G.Step();
            Assert.True(Printed(mark, "Quit"));
        }

        /// <summary>
        /// Die hides the hero; only the 1.5 s respawn brings him back. Restarting during it must
        /// still give the new prelude a visible hero.
        /// </summary>
        [Fact]
        public void RestartFromAFocusLossPauseWhileDyingStartsACleanPrelude()
        {
            G.Restart(6, 4);
            // Die is called directly so the focus-loss pause arrives while the hero is hidden and
            // waiting to respawn.
            G.Player.Die();
            GameFixture.Host.SendMessage("OnApplicationFocus", false);
            Assert.Equal("PauseMenu", G.State);
            // Focus loss has already opened the menu, so seven Down taps reach Restart without the
            // Escape that PauseMenuSelect would send; Return selects it, Space confirms, and
            // Return continues.
            for (int i = 0; i < 7; i++) G.Tap(KeyCode.DownArrow);
            G.Tap(KeyCode.Return);
            G.Tap(KeyCode.Space, 5);
            G.Tap(KeyCode.Return, 5);
            Assert.Equal("IntroInitial", G.Game.CurrentRoom.Name);
            // After 240 steps the new hero must be visible and past x 100.
            G.Step(240);
            Assert.True(G.Player.Visible, "the new hero is visible");
            Assert.True(G.Player.X > 100, "the prelude walks him to his father");
        }

        [Fact]
        public void J22_MapOpensFromPadBackAndThePauseMenuAndClosesWithBack()
        {
            G.Restart(6, 4);
            int mark = G.Mark;
            // JoystickButton6 opens the map straight from play; the Escape that follows returns to
            // InGame, unpaused, and logs MenuBack.
            G.Tap(KeyCode.JoystickButton6);
            Assert.Equal("MapDisplay", G.State);
            Assert.True(PixGame.Instance.Paused);
            G.Tap(KeyCode.Escape);
            Assert.Equal("InGame", G.State);
            Assert.True(Printed(mark, "play MenuBack"));
            Assert.False(PixGame.Instance.Paused);

            PauseMenuSelect(1);
            Assert.Equal("MapDisplay", G.State);
            // When the map is opened from the pause menu, Back returns to that menu instead, and a
            // second Escape is needed to unpause.
            G.Tap(KeyCode.Escape);
            Assert.Equal("PauseMenu", G.State);
            G.Tap(KeyCode.Escape);
            Assert.False(PixGame.Instance.Paused);
        }

        [Fact]
        public void J23_AboutShowsCreditsAndVisitWebsiteOpensTheSite()
        {
            G.Restart(6, 4);
            PauseMenuSelect(3);
            Assert.Equal("AboutDisplay", G.State);
            Assert.Contains("Ascent of Kings v1.6", G.AllText());
            Assert.Contains("Visit Website", G.Texts());
            int mark = G.Mark;
            // JoystickButton3 activates Visit Website: the site address must be logged and the
            // About screen stays open.
            G.Tap(KeyCode.JoystickButton3);
            Assert.True(Printed(mark, "OpenURL http://www.brarafensoftware.example/p/android.html"));
            Assert.Equal("AboutDisplay", G.State);
            G.Tap(KeyCode.Escape);
            Assert.Equal("PauseMenu", G.State);
        }

        [Fact]
        public void J24_OptionsChangeAndSaveVolumeAndControlSize()
        {
            G.Restart(6, 4);
            PauseMenuSelect(2);
            Assert.Equal("OptionsMenu", G.State);
            string text = G.AllText();
            Assert.Contains("Sound Volume:", text);
            Assert.Contains("Control Size:", text);
            Assert.DoesNotContain("Screen Size", text);
            G.Tap(KeyCode.LeftArrow);
            // Volume starts at 1, so one Left tap lowers it by a 0.1 step to 0.9, compared to
            // three decimals, and SoundVolume must already hold it.
            Assert.Equal(0.9f, G.Game.MasterVolume, 3);
            Assert.Equal(0.9f, PixSaveState.GetFloat("SoundVolume"), 3);
            G.Tap(KeyCode.RightArrow);
            Assert.Equal(1f, G.Game.MasterVolume, 3);
            int scale = G.InGame.ButtonScale;
            // Down moves to Control Size; Right must save ButtonScale one above its start, and
            // Left then returns it before leaving.
            G.Tap(KeyCode.DownArrow);
            G.Tap(KeyCode.RightArrow);
            Assert.Equal(scale + 1, PixSaveState.GetInt("ButtonScale"));
            G.Tap(KeyCode.LeftArrow);
            G.Tap(KeyCode.Escape);
            Assert.Equal("PauseMenu", G.State);
            G.Tap(KeyCode.Escape);
            Assert.False(PixGame.Instance.Paused);
        }

        [Fact]
        public void J26_TouchShootButtonAndStickDriveTheHero()
        {
            G.Restart(6, 4, "Slingshot");
            Assert.True(G.InGame.ButtonDock.Visible);
            Assert.True(G.InGame.ShootButtonVisible);
            UILayout shoot = G.InGame.ButtonDock.ShootButton.Layout;
            int mark = G.Mark;
            // The tap lands on the centre of the shoot button's layout, so the check follows the
            // button wherever the dock puts it.
            G.TapAt(shoot.Center.X, shoot.Center.Y);
            Assert.True(Printed(mark, "play Shoot"));

            UILayout pad = G.InGame.ButtonDock.JoyTouchPad.Layout;
            // The touch starts 40 units inside the pad's left edge at its vertical centre; 30
            // moves of 2 units drag it 60 units right to the Ended point, and the hero must gain
            // more than 30 units.
            float x = G.Player.X, px = pad.Offset.X + 40, py = pad.Center.Y;
            G.Touch(TouchPhase.Began, px, py); G.Step();
            for (int i = 1; i <= 30; i++) { G.Touch(TouchPhase.Moved, px + i * 2, py); G.Step(); }
            G.Touch(TouchPhase.Ended, px + 60, py); G.Step();
            Assert.True(G.Player.X > x + 30, "the stick moves the hero right");
        }

        [Fact]
        public void J27_PadButtonsAndStickWork()
        {
            G.Restart(6, 4);
            G.Step(5);
            int mark = G.Mark;
            G.Tap(KeyCode.JoystickButton0, 5);
            Assert.True(Printed(mark, "play Jump"));
            G.Step(60);
            // The 60 steps after the jump pass before x is sampled, so the stick is measured
            // separately from the jump.
            float x = G.Player.X;
            Input.SetAxis("Axis Stick Horizontal", 1);
            G.Step(20);
            // The axis is reset before asserting, so a failure cannot leave the stick pushed for
            // later facts.
            Input.SetAxis("Axis Stick Horizontal", 0);
            Assert.True(G.Player.X > x + 20);
            // JoystickButton7 both opens and closes the pause menu.
            G.Tap(KeyCode.JoystickButton7);
            Assert.Equal("PauseMenu", G.State);
            G.Tap(KeyCode.JoystickButton7);
            Assert.Equal("InGame", G.State);
        }

        [Fact]
        public void J28_StackedPopupsKeepTheGamePausedUntilTheLastCloses()
        {
            G.Restart(6, 4);
            G.InGame.ShowPopup("First");
            G.InGame.ShowPopup("Second");
            // Popups close last-in first-out: Return removes Second and leaves First showing, and
            // the game stays paused until none are left.
            G.Step();
            Assert.Equal(2, G.InGame.NumPopups);
            G.Tap(KeyCode.Return);
            Assert.Equal(1, G.InGame.NumPopups);
            Assert.True(PixGame.Instance.Paused);
            Assert.Contains("First", G.Texts());
            Assert.DoesNotContain("Second", G.Texts());
            G.Tap(KeyCode.Escape);
            Assert.Equal(0, G.InGame.NumPopups);
            Assert.False(PixGame.Instance.Paused);
            // An extra ClosePopup with no popup open must leave the game unpaused.
            G.InGame.ClosePopup();
            Assert.False(PixGame.Instance.Paused);
        }

        [Fact]
        public void J29_RoomsPlayTheirMusicRestartStopsItAndVolumeScalesSounds()
        {
            // The mark comes before Restart because the room music starts during it; restarting
            // elsewhere must then log a stop for the same track.
            int mark = G.Mark;
            G.Restart(6, 1);
            Assert.True(Printed(mark, "play Echoey"));
            mark = G.Mark;
            G.Restart(6, 4);
            Assert.True(Printed(mark, "stop Echoey"));

            G.Game.MasterVolume = 0.5f;
            G.Step(5);
            mark = G.Mark;
            G.Tap(KeyCode.X);
            // Volume goes back to 1 before the assertion, so a failure cannot leave later facts at
            // half volume; the Jump line must carry the 0.5 scale.
            G.Game.MasterVolume = 1f;
            Assert.True(Printed(mark, "play Jump volume 0.5"));
        }

        [Fact]
        public void J30_TrialShowsBuyNowAndKeepsDoorTrialShut()
        {
            G.Restart(7, 0);
            // The door fetched by name must also be among the live Door objects, with exactly one
            // trial sign post present.
            Door door = (Door)NamedObject.GetNamedObject("DoorTrial");
            Assert.Contains(door, G.Objects<Door>());
            Assert.Single(G.Objects<SignPostTrial>());
            Assert.False(door.Triggered);
            G.Hold(KeyCode.RightArrow, 90);
            // After 90 frames holding Right, the hero's right edge may pass the door's left edge
            // by at most one unit.
            Assert.True(G.Player.X + G.Player.Width <= door.X + 1, "the trial door blocks the way");

            int mark = G.Mark;
            // Index 4 is Buy Now; it must log an OpenURL to a store address, and the game stays in
            // trial mode.
            PauseMenuSelect(4);
            Assert.True(Printed(mark, "OpenURL market://details?id=com.example.Ascent"));
            Assert.True(PixGame.Instance.IsTrialMode);
        }

        [Fact]
        public void J31_FocusLossPausesOnceThePauseKeyTogglesAndQuitSaves()
        {
            G.Restart(6, 4);
            // Pause and focus loss are both sent, yet one Escape returns to play, so the two
            // messages must not stack into two pauses.
            GameFixture.Host.SendMessage("OnApplicationPause", true);
            GameFixture.Host.SendMessage("OnApplicationFocus", false);
            Assert.Equal("PauseMenu", G.State);
            G.Tap(KeyCode.Escape);
            Assert.Equal("InGame", G.State);
            Assert.False(PixGame.Instance.Paused);

            // P toggles the pause flag directly, on and then off.
            G.Tap(KeyCode.P);
            Assert.True(PixGame.Instance.Paused);
            G.Tap(KeyCode.P);
            Assert.False(PixGame.Instance.Paused);

            // A marker key is set before OnApplicationQuit; it must then appear in PlayerPrefs.txt
            // under the persistent data path, so quitting writes saves to disk.
            PixSaveState.SetInt("QuitMarker", 1);
            GameFixture.Host.SendMessage("OnApplicationQuit");
            Assert.Contains("QuitMarker", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
        }

        [Fact]
        public void J32_KingShrineLeadsToTheEpilogueAndFinishGameKeepsTheSave()
        {
            G.Restart(9, 4);
            G.Place(900, 585);
            // At x 900, JoystickButton3 brings up the success message; Return then leads to
            // IntroFinal with King saved.
            G.Tap(KeyCode.JoystickButton3);
            Assert.Contains("Your quest has been successful!", G.AllText());
            G.Tap(KeyCode.Return);
            Assert.Equal("IntroFinal", G.Game.CurrentRoom.Name);
            Assert.True(PixSaveState.HasKey("King"));

            // This restart passes the ending keys King, PlayedBrotherIntro, KeeperSaidEnding and
            // NumShrines=5, so Finish Game is offered at x 90.
            G.Restart(2, 0, "King", "PlayedBrotherIntro", "KeeperSaidEnding", "NumShrines=5");
            G.Place(90, 585);
            G.Tap(KeyCode.JoystickButton3);
            Assert.Contains("Finish Game", G.Texts());
            int mark = G.Mark;
            G.Tap(KeyCode.Return);
            // After 90 steps the ending text and the Bells sound must appear, and the King key
            // must still be saved.
            G.Step(90);
            Assert.Contains("A new King has Ascended!", G.SceneText());
            Assert.True(Printed(mark, "play Bells"));
            Assert.True(PixSaveState.HasKey("King"), "the ending keeps the progress");
        }
    }
}
