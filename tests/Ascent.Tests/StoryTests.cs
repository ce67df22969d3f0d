/*
 * Tests saving, talk, story events, shrines, props, signs, enemies and scenery. Most tests restart
 * into a room with G.Restart, place the hero near an object and press the action key. They then
 * read back the prompt from G.Texts, any popup from G.AllText, save keys from PixSaveState, sound
 * lines since a mark and the pause flag. A popup pauses the game until Return or Escape closes it,
 * so tests close each popup they open. Some checks build level objects directly from empty or
 * hand-filled property lists, to test their defaults without a room. Positions written as n * 3
 * are art pixels at scale 3.
 */
using System.IO;
using System.Linq;
using PixelEngine;
using UnityEngine;
using Xunit;

namespace Ascent.Tests
{
    /// <summary>J12-J19: saving, talking, the story, shrines, props, signs, hazards, scenery.</summary>
    [Collection("Game")]
    public class StoryTests
    {
        /// <summary>
        /// The fixture pointed persistentDataPath at a new temp folder, so this file holds only
        /// this process's saves.
        /// </summary>
        static string SaveFile { get { return File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")); } }

        [Fact]
        public void J12_APopupFlushesProgressToPlayerPrefsNextFrame()
        {
            G.Restart(6, 4);
            G.Place(600, 585);
            // With settle 0 the key is down one frame and up the next, with no frames after. The
            // key is already set in PixSaveState, but it only shows up in the file after one more
            // Step.
            G.Tap(KeyCode.Space, 0);
            Assert.True(PixSaveState.HasKey("Shrine-6-4"));
            G.Step();
            string file = SaveFile;
            Assert.Contains("Shrine-6-4", file);
            Assert.Contains("NumShrines", file);
            Assert.Contains("Room-6-4", file);
            Assert.Contains("CheckpointX", file);
        }

        [Fact]
        public void J13_TalkFreezesTheHeroUntilTheLineEndsAndSpeechTriggersOnce()
        {
            G.Restart(1, 0);
            G.Place(230, 585);
            G.Step(2);
            Assert.Contains("Talk", G.Texts());
            int mark = G.Mark;
            G.Tap(KeyCode.Space, 2);
            Assert.Contains(G.Lines(mark), l => l.Contains("play FatherTalk"));
            Assert.True(G.InGame.SpeechVisible);
            Assert.False(G.Player.Enabled);
            // 110 frames let the line run out, and control comes back.
            G.Step(110);
            Assert.False(G.InGame.SpeechVisible);
            Assert.True(G.Player.Enabled);

            G.Restart(8, 3);
            G.Place(840, 390);
            G.Step(2);
            Assert.True(G.InGame.SpeechVisible);
            // Walking into the trigger saves its key, and on the run below that key stops it from
            // speaking again.
            Assert.True(PixSaveState.HasKey("OuchThatwasnotthetop"));
            G.Step(200);
            Assert.False(G.InGame.SpeechVisible);

            G.Restart(8, 3, "OuchThatwasnotthetop");
            G.Place(840, 390);
            G.Step(2);
            Assert.False(G.InGame.SpeechVisible);

            // A finish action can chain the next line: it stays up and its own action runs once.
            int finished = 0;
            // The finish action of "One" opens "Two". Closing "One" runs that action, so speech
            // stays up. Closing "Two" runs its own action, and a third CloseText, with nothing up,
            // leaves the count at 1.
            G.InGame.SayText(G.Player, "One", 0, () => G.InGame.SayText(G.Player, "Two", 0, () => finished++));
            G.InGame.CloseText();
            Assert.True(G.InGame.SpeechVisible);
            G.InGame.CloseText();
            G.InGame.CloseText();
            Assert.Equal(1, finished);
        }

        [Fact]
        public void J14_ReedsThenFeedingBetsyLoadsTheIntroRoom()
        {
            G.Restart(0, 0);
            G.Place(582, 585);
            G.Step(2);
            Assert.Contains("Pick some reeds", G.Texts());
            // Picking the reeds opens a popup and pauses the game until Return is pressed.
            G.Tap(KeyCode.Space);
            Assert.True(PixSaveState.HasKey("PickedReeds"));
            Assert.Contains("pond reeds", G.AllText());
            Assert.True(PixGame.Instance.Paused);
            G.Tap(KeyCode.Return);
            Assert.False(PixGame.Instance.Paused);

            G.Place(860, 585);
            // Up to 120 frames are stepped until the feeding prompt appears.
            Assert.True(G.StepUntil(() => G.Texts().Contains("Feed reeds to Betsy"), 120), "Betsy comes close");
            int mark = G.Mark;
            G.Tap(KeyCode.Space);
            Assert.True(PixSaveState.HasKey("FedBetsy"));
            Assert.Contains(G.Lines(mark), l => l.Contains("play Chomp"));
            // After feeding, room (1, 0) is named Intro.
            Assert.Equal("Intro", G.Game.GetRoom(1, 0).Name);
        }

        [Fact]
        public void J14_InjuredBrotherGivesTheBootsOnce()
        {
            G.Restart(5, 3);
            // Single fails the test unless exactly one injured brother is in the room.
            Brother3Injured brother = G.Objects<Brother3Injured>().Single();
            G.Place(brother.X - 30, 585);
            // Up to 1200 frames, 20 s, for his lines to play out and the boots popup to open.
            Assert.True(G.StepUntil(() => G.AllText().Contains("Jump Boots"), 1200), "the boots popup after his lines");
            Assert.True(G.Player.CanDoubleJump);
            Assert.True(PixSaveState.HasKey("Boots"));
            G.Tap(KeyCode.Return);
            Assert.False(PixGame.Instance.Paused);
        }

        [Fact]
        public void J14_TheGoalLedgeBreaksOnlyUnderTheHeroAndHeFallsThrough()
        {
            G.Restart(8, 4);
            G.Place(228 * 3, 195 * 3);
            // Right stays down from here until the Up below, so Tap(X, 0) jumps while it is held.
            G.Down(KeyCode.RightArrow);
            G.Step(40);
            G.Tap(KeyCode.X, 0);
            Assert.True(G.StepUntil(() => !G.Player.Enabled, 60), "the trigger over the ledge fires");
            // 256 art pixels times the scale.
            Assert.True(G.Player.X >= 256 * G.S, "he is past the half tile beside the ledge");
            G.Up(KeyCode.RightArrow);
            // Up to 900 frames for the fall to carry him into BelowGoal.
            Assert.True(G.StepUntil(() => G.Game.CurrentRoom.Name == "BelowGoal", 900), "he falls with the ledge");
            Assert.True(PixSaveState.HasKey("FallTriggered"));
        }

        [Fact]
        public void J15_ShrinesGrantPowersAndTheLastLesserShrineSendsHome()
        {
            // Kneel with the pad's Y (Action).
            G.Restart(9, 2);
            G.Place(1050, 585);
            G.Step(2);
            Assert.Contains("Kneel at Shrine", G.Texts());
            G.Tap(KeyCode.JoystickButton3);
            Assert.True(G.Player.CanFloat);
            Assert.True(PixSaveState.HasKey("Air"));
            Assert.Contains("float", G.AllText());
            G.Tap(KeyCode.Return);

            Assert.Equal(5, ShrineLesser.NumShrines);
            // Restart parses NumShrines=4 into the int 4, so this shrine makes it 5 of 5.
            G.Restart(6, 4, "NumShrines=4");
            G.Place(600, 585);
            G.Tap(KeyCode.JoystickButton3);
            Assert.Contains("5 of 5", G.AllText());
            G.Tap(KeyCode.Return);
            Assert.Contains("Congratulations!", G.AllText());
            G.Tap(KeyCode.Return);
            // Closing the congratulations popup puts the hero in the room named Second, with the
            // game unpaused.
            Assert.Equal("Second", G.Game.CurrentRoom.Name);
            Assert.False(PixGame.Instance.Paused);
        }

        [Fact]
        public void J16_WallPlateOpensItsDoorAndTheTimedLeverClosesItAgain()
        {
            G.Restart(7, 4);
            Door goalDoor = (Door)NamedObject.GetNamedObject("GoalDoor");
            Assert.False(goalDoor.Triggered);
            G.Place(348 * 3 - 40, 136 * 3);
            // Walking right for 30 frames, from 40 px left of x = 348 * 3, triggers GoalDoor and
            // saves its key.
            G.Hold(KeyCode.RightArrow, 30);
            Assert.True(goalDoor.Triggered);
            Assert.True(PixSaveState.HasKey("GoalDoor-Triggered"));

            G.Restart(9, 1);
            Door gate = (Door)NamedObject.GetNamedObject("EarthGate");
            G.Place(346 * 3, 585);
            G.Step(2);
            Assert.Contains("Push Lever", G.Texts());
            int mark = G.Mark;
            G.Tap(KeyCode.Space);
            Assert.True(gate.Triggered);
            // The lever opens the gate without saving a key, unlike the plate.
            Assert.False(PixSaveState.HasKey("EarthGate-Triggered"));
            // 6 * 60 + 5 = 365 frames is just over 6 s; by then the gate is closed again and a
            // Tock was heard.
            G.Step(6 * 60 + 5);
            Assert.False(gate.Triggered);
            Assert.Contains(G.Lines(mark), l => l.Contains("play Tock"));

            G.Restart(3, 0);
            G.Place(232 * 3, 585);
            G.Step(5);
            // In room (3, 0) a BoulderLeft is in the scene 5 frames after the hero is placed at x
            // = 232 * 3.
            Assert.NotEmpty(G.Objects<BoulderLeft>());
        }

        [Fact]
        public void SavedKeysRestoreDoorsLedgesAndVisitedRooms()
        {
            // Keys set before the start restore a door, a broken ledge and visited rooms. Room (5,
            // 2) had no key, so it stays unvisited.
            G.Restart(7, 4, "GoalDoor-Triggered");
            Assert.True(((Door)NamedObject.GetNamedObject("GoalDoor")).Triggered);
            G.Restart(9, 0, "Ledge-9-0-384-624", "Room-5-3");
            Assert.True(G.Objects<BreakableLedge>().Single().Broken);
            Assert.True(G.Game.GetRoom(5, 3).Visited);
            Assert.False(G.Game.GetRoom(5, 2).Visited);
        }

        [Fact]
        public void LevelPropertiesDrivePulsesAndEmitters()
        {
            // The mark is taken before Restart, so the counts below include sounds from the
            // restart's frames.
            int mark = G.Mark;
            G.Restart(8, 1);
            G.Step(2);
            int arrows = G.Objects<FlyingArrowLeft>().Count;
            Assert.True(arrows >= 2, "the pulse trigger fires its emitter at once");
            G.Step(4 * 60);
            int pounds = G.Lines(mark).Count(l => l.Contains("play Pound"));
            // After 4 s of frames, 3 to 6 Pound lines.
            Assert.InRange(pounds, 3, 6);

            // Properties a room leaves out keep their defaults: a half-second clock, every pulse.
            TileLib.LevelObjectProperties none = new TileLib.LevelObjectProperties();
            ObjectSynchronizer clock = new ObjectSynchronizer();
            clock.SetProperties(none);
            // 0.3 s is short of the half-second default, so no pulse has passed yet.
            clock.Update(0.3f);
            Assert.Equal(0, clock.Pulse);
            TileLib.LevelObjectProperties named = new TileLib.LevelObjectProperties();
            named.PropertyList.Add(new TileLib.LevelObjectProperty { Key = "SynchronizerName", Value = "PounderClock" });
            Pounder pounder = new Pounder();
            pounder.SetProperties(named);
            // Nothing is asserted here; an exception from SetProperties or Update would fail the
            // test.
            pounder.Update(1 / 60f);
            Swarm swarm = new Swarm();
            swarm.SetProperties(none);
            // The default range is 28 art pixels times the scale, 84 at scale 3.
            Assert.Equal(28 * G.S, swarm.XRange);
        }

        [Fact]
        public void J17_SignShowsItsMessageInAPopup()
        {
            G.Restart(0, 0);
            G.Place(120, 585);
            G.Step(2);
            Assert.Contains("Read Sign", G.Texts());
            int mark = G.Mark;
            G.Tap(KeyCode.Space);
            Assert.Contains("Betsy loves the reeds", G.AllText());
            // The sign plays MenuMove when opened; Escape closes its popup and unpauses the game.
            Assert.Contains(G.Lines(mark), l => l.Contains("play MenuMove"));
            G.Tap(KeyCode.Escape);
            Assert.DoesNotContain("Betsy loves the reeds", G.AllText());
            Assert.False(PixGame.Instance.Paused);
        }

        [Fact]
        public void J18_EnemiesKillObstaclesCarryAndTheChaliceEnds()
        {
            G.Restart(2, 1);
            BlobObstacle blob = G.Objects<BlobObstacle>().First();
            // He is placed 60 px above the blob and falls for 40 frames; a smaller Y than the
            // blob's means he stands on top of it.
            G.Place(blob.X, blob.Y - 60);
            G.Step(40);
            Assert.True(G.Player.Visible && G.Player.Y < blob.Y, "stands on the blob");

            BlobDeadly deadly = G.Objects<BlobDeadly>().Single();
            int mark = G.Mark;
            G.Place(deadly.X, deadly.Y);
            G.Step(2);
            Assert.Contains(G.Lines(mark), l => l.Contains("play HeroDie"));
            // Lets the death and the respawn run out before the next part.
            G.Step(100);

            // The Bull charges its pen, turning at each wall, and never pins itself to one.
            G.Restart(7, 1);
            mark = G.Mark;
            G.Step(600);
            // In 600 frames, 10 s, there are between 4 and 10 charges, and 4 to 10 thumps.
            Assert.InRange(G.Lines(mark).Count(l => l.Contains("play Bull ")), 4, 10);
            Assert.InRange(G.Lines(mark).Count(l => l.Contains("play BoulderThump")), 4, 10);

            // A flying blob knocked down by a stone lands and stays down as a platform.
            G.Restart(0, 1);
            BlobFlying flyer = G.Objects<BlobFlying>().Single();
            G.Step(2);
            // The stone is made directly and passed to Collide rather than shot in the scene; its
            // DX is 100 * scale.
            flyer.Collide(new Projectile { DX = 100 * G.S });
            G.Step(90);
            float landedY = flyer.Y;
            G.Step(300);
            // After 90 frames to land, 300 more frames leave his Y unchanged.
            Assert.Equal(landedY, flyer.Y);

            G.Restart(9, 0);
            G.Place(140 * 3, 214 * 3);
            G.Step(2);
            Assert.Contains("Chalice of Kings", G.AllText());
            // At this spot the chalice's popup opens and the chalice leaves the scene; Return
            // closes the popup.
            Assert.Empty(G.Objects<Chalice>());
            G.Tap(KeyCode.Return);
        }

        [Fact]
        public void J19_FireworksBurstAndTheRoomPicksItsParallaxBackdrop()
        {
            G.Restart(1, 2);
            int mark = G.Mark;
            G.Step(100);
            Assert.Contains(G.Lines(mark), l => l.Contains("play PopCrackle"));
            // The backdrop shows the current room's background image, with parallax 0.8.
            Assert.Equal(G.Game.CurrentRoom.BackgroundImage, G.InGame.Backdrop.Image);
            Assert.Equal(0.8f, G.InGame.Backdrop.Parallax);

        }
    }
}
