/*
 * Tests the hero's movement, abilities, death and room changes. Each test calls G.Restart with a
 * room and, where needed, save keys that grant items. It then places the hero with G.Place, which
 * also zeroes his speed, steps frames and checks his position, Player flags and the sound lines
 * printed since a mark. Runs in pairs, without and with a key, show that an ability depends on
 * that key. Screen y grows downward, so a smaller Y is higher.
 */
using System.Linq;
using PixelEngine;
using UnityEngine;
using Xunit;

namespace Ascent.Tests
{
    /// <summary>J5-J11: moving, climbing, swimming, shooting, stomping, dying, rooms and checkpoints.</summary>
    [Collection("Game")]
    public class MoveTests
    {
        /// <summary>
        /// The trailing space keeps lines whose sound name only begins with Jump out of the count.
        /// </summary>
        static int Jumps(int mark) { return G.Lines(mark).Count(l => l.Contains("play Jump ")); }

        [Fact]
        public void J5_WalkJumpDoubleJumpOnlyWithBootsFloatOnlyWithAir()
        {
            G.Restart(6, 4);
            G.Step(10);
            float x = G.Player.X;
            G.Hold(KeyCode.RightArrow, 20);
            Assert.True(G.Player.X > x + 20, "walks right");
            G.Hold(KeyCode.LeftArrow, 40);
            Assert.InRange(G.Player.X, 46, 60);
            G.Step(30);

            int mark = G.Mark;
            float y = G.Player.Y;
            G.Tap(KeyCode.X, 10);
            Assert.True(G.Player.Y < y - 20, "jumps");
            // Without Boots, a second press in mid-air gives no second jump sound.
            G.Tap(KeyCode.X, 2);
            Assert.Equal(1, Jumps(mark));
            G.Step(90);
            Assert.True(G.Player.OnGround);

            G.Restart(6, 4, "Boots", "Air");
            G.Step(10);
            mark = G.Mark;
            G.Tap(KeyCode.X, 10);
            G.Tap(KeyCode.X, 10);
            Assert.Equal(2, Jumps(mark));
            G.Down(KeyCode.X);
            G.Step(3);
            // A third press, held for 3 frames with no Up, floats instead of jumping again; the
            // jump count stays at 2.
            Assert.True(G.Player.Floating, "a third held jump floats");
            Assert.Equal(2, Jumps(mark));
            G.Up(KeyCode.X);
            G.Step(2);
            Assert.False(G.Player.Floating);
        }

        [Fact]
        public void J6_VinesNeedGlovesWithoutThemTheHeroSlides()
        {
            G.Restart(6, 2);
            // n * 48 is the edge of tile n, since 48 is the tile size, so x is 4 px into tile
            // column 2.
            G.Place(2 * 48 + 4, 400);
            int mark = G.Mark;
            G.Down(KeyCode.UpArrow);
            G.Step(30);
            // Without Gloves, holding Up still leaves him lower than where he was placed.
            Assert.True(G.Player.Y > 400, "slides down");
            Assert.True(G.InGame.SpeechVisible, "I can't seem to get a good grip!");
            Assert.Equal(0.3f, G.Player.Depth);
            G.Up(KeyCode.UpArrow);

            G.Restart(6, 2, "Gloves");
            G.Place(2 * 48 + 4, 400);
            G.Hold(KeyCode.UpArrow, 30);
            Assert.True(G.Player.Y < 400 - 20, "climbs up");
            Assert.False(G.InGame.SpeechVisible);
        }

        [Fact]
        public void J7_SwimmingUsesBreath7sOr14sWithWaterAndDrowns()
        {
            G.Restart(4, 2, "Water");
            G.Place(5 * 48, 13 * 48 - 10);
            G.Step(2);
            // Two frames have used 1/30 s, so the doubled 14 s of breath is just under full.
            Assert.InRange(G.Player.BreathRemaining, 13.5f, 14f);

            G.Restart(4, 2);
            G.Place(5 * 48, 13 * 48 - 10);
            int mark = G.Mark;
            G.Step(2);
            Assert.True(G.Player.Swimming);
            Assert.Contains(G.Lines(mark), l => l.Contains("play Splash"));
            // Without Water the breath starts at 7 s.
            Assert.InRange(G.Player.BreathRemaining, 6.5f, 7f);
            G.Step(60);
            Assert.InRange(G.Player.BreathRemaining, 5.5f, 6.1f);
            // 6 * 60 + 10 = 370 more frames make 432 in the water, about 7.2 s, past the 7 s of
            // breath.
            G.Step(6 * 60 + 10);
            Assert.Contains(G.Lines(mark), l => l.Contains("play HeroDie"));
            Assert.False(G.Player.Visible);
            G.Step(100);
        }

        [Fact]
        public void J8_SlingshotShootsAStoneOnlyWithTheSlingshot()
        {
            G.Restart(6, 4);
            G.Step(5);
            int mark = G.Mark;
            G.Tap(KeyCode.Z, 2);
            Assert.DoesNotContain(G.Lines(mark), l => l.Contains("play Shoot"));
            Assert.Empty(G.Objects<Projectile>());

            G.Restart(6, 4, "Slingshot");
            G.Step(5);
            mark = G.Mark;
            G.Tap(KeyCode.Z, 2);
            Assert.Contains(G.Lines(mark), l => l.Contains("play Shoot"));
            Projectile stone = Assert.Single(G.Objects<Projectile>());
            // The stone leaves to the right and upward.
            Assert.True(stone.DX > 0 && stone.DY < 0);
            G.Step(200);
            Assert.Empty(G.Objects<Projectile>());
        }

        [Fact]
        public void J9_StompNeedsEarthAndBreaksTheDirtLedge()
        {
            G.Restart(9, 0);
            G.Place(440, 490);
            G.Step(6);
            int mark = G.Mark;
            // Down is tapped in the air, then 60 frames pass for him to land or fall.
            G.Tap(KeyCode.DownArrow, 60);
            Assert.DoesNotContain(G.Lines(mark), l => l.Contains("play Whoosh"));
            Assert.True(G.Player.OnGround, "lands on the ledge");

            G.Restart(9, 0, "Earth");
            G.Place(440, 490);
            G.Step(6);
            mark = G.Mark;
            G.Tap(KeyCode.DownArrow, 60);
            Assert.Contains(G.Lines(mark), l => l.Contains("play Whoosh"));
            Assert.Contains(G.Lines(mark), l => l.Contains("play BoulderThump"));
            Assert.True(PixSaveState.HasKey("Ledge-9-0-384-624"), "the broken ledge is saved");
            Assert.True(G.Player.Y > 600, "falls through the broken ledge");
        }

        [Fact]
        public void J10_LavaKillsAndTheHeroRespawnsAtTheCheckpointAfter1point5s()
        {
            G.Restart(4, 0);
            G.Step(5);
            G.Place(10 * 48 + 10, 13 * 48 - 45);
            int mark = G.Mark;
            G.Step(10);
            Assert.Contains(G.Lines(mark), l => l.Contains("play HeroDie"));
            Assert.False(G.Player.Visible);
            Assert.False(G.Player.Enabled);
            Assert.True(G.Particles() > 0, "death bursts into particles");
            // He died within the 10 frames above. At 80 frames on he is still hidden and by 100 he
            // is back, which brackets the 1.5 s (90 frames) respawn.
            G.Step(80);
            Assert.False(G.Player.Visible);
            G.Step(20);
            Assert.True(G.Player.Visible && G.Player.Enabled);
            // 12 is this room's CheckpointX, which J11 checks again.
            Assert.Equal(12, G.Player.X);

            // Stuck inside solid ground for more than 100 passes also kills.
            mark = G.Mark;
            // 4 px below the top of tile row 13, inside ground.
            G.Place(300, 13 * 48 + 4);
            G.Step(2);
            Assert.Contains(G.Lines(mark), l => l.Contains("play HeroDie"));
            G.Step(100);
        }

        [Fact]
        public void J11_EdgesChangeRoomsAndTriggerTilesMoveTheCheckpoint()
        {
            G.Restart(8, 3);
            G.Step(5);
            // Past the left edge of room (8, 3): he enters (7, 3) on its right side, and that room
            // is saved as visited.
            G.Place(-40, 11 * 48);
            G.Step(2);
            Assert.Equal("BelowGoalLeft", G.Game.CurrentRoom.Name);
            Assert.True(G.Player.X > 1000, "wraps to the right side");
            Assert.Equal(7, PixSaveState.GetInt("RoomX"));
            Assert.True(PixSaveState.HasKey("Room-7-3"));

            G.Restart(8, 3);
            // He is killed first and then moved past the top edge. The room still changes to the
            // one above, and the particle count there is 0.
            G.Player.Die();
            G.Place(17 * 48, -40);
            G.Step(2);
            Assert.Equal("Goal", G.Game.CurrentRoom.Name);
            Assert.Equal(0, G.Particles());
            G.Step(100);
            // After the respawn the saved RoomY is 4, one above room row 3.
            Assert.Equal(4, PixSaveState.GetInt("RoomY"));

            G.Restart(4, 0);
            Assert.Equal(12, PixSaveState.GetInt("CheckpointX"));
            G.Place(15 * 48, 11 * 48);
            G.Step(2);
            // Standing at tile (15, 11) moves the saved checkpoint.
            Assert.Equal(750, PixSaveState.GetInt("CheckpointX"));
        }
    }
}
