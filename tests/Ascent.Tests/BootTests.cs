/*
 * Checks how the game starts. Most tests read what GameFixture recorded while it booted the host
 * once: the first state, the logo's length in frames, the first caption and whether the title
 * showed. One test runs the AscentPlayer example as a separate dotnet process at other screen
 * heights and measures the title logo in a saved frame; the last drives a new game through G. The
 * "Game" collection gives every class that one host, and with parallelization off each G.Restart
 * wipes the save they all share.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using PixelEngine;
using StbImageSharp;
using UnityEngine;
using Xunit;

namespace Ascent.Tests
{
    /// <summary>J1-J4: the start through AscentUnityHost, the logo, the intro and the first game.</summary>
    [Collection("Game")]
    public class BootTests
    {
        [Fact]
        public void J1_HostStartsTrialGameAtScale3OnTheLogo()
        {
            // Boot[0] was added right after Start, before any frame was stepped, so it names the
            // first state. The fixture set a 960x540 screen before Start, and the width, height
            // and scale checked here follow from that size.
            Assert.Equal("state BrarafenLogo", GameFixture.Boot[0]);
            Assert.Equal(3, PixGame.PixelScale);
            Assert.Equal(48, AscentGame.TileSize);
            Assert.Equal(960, PixGame.Instance.ScreenWidth);
            Assert.Equal(540, PixGame.Instance.ScreenHeight);
            Assert.Equal("com.example.AscentFree", AppStore.AppID);
            Assert.Equal("com.example.Ascent", AppStore.UpsellAppID);
            Assert.Contains("android", PixGameBase.WebsiteURL);
            Assert.NotNull(G.Game.GetRoom(9, 4));
        }

        /// <summary>
        /// Other screen heights through the example: 400 gives scale 2 (Small art), 700 scale 4
        /// (Large art). The title logo (128 art px wide, drawn at scale * 0.75) shows the scale.
        /// The default script skips the logo at frame 200 (J2's skip): only then is "Air" heard
        /// by frame 320.
        /// </summary>
        [Theory]
        [InlineData(400, 2)]
        [InlineData(700, 4)]
        public void J1_ExampleStartsAtOtherScales(int height, int scale)
        {
            // Built beside the tests: bin/AscentPlayer/<config> with --artifacts-path, else
            // examples/AscentPlayer/bin/<Config>/<tfm> (tests/Ascent.Tests/bin/<Config>/<tfm>).
            string dir = Path.GetDirectoryName(typeof(BootTests).Assembly.Location);
            // In the plain layout dir ends in bin/<Config>/<tfm>, so the name of its parent folder
            // is the configuration.
            string config = Path.GetFileName(Path.GetDirectoryName(dir));
            string player = Path.Combine(dir, "..", "..", "AscentPlayer", Path.GetFileName(dir), "AscentPlayer.dll");
            if (!File.Exists(player))
                player = Path.Combine(dir, "..", "..", "..", "..", "..", "examples", "AscentPlayer", "bin", config, Path.GetFileName(dir), "AscentPlayer.dll");
            string outDir = Path.Combine(Path.GetTempPath(), "ascent-frames-" + height);
            // The paths are quoted because they may hold spaces. The child runs 320 frames and
            // saves frame 310 as frame-310.png in outDir.
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + player + "\" --height " + height + " --frames 320 --save 310 --out \"" + outDir + "\"");
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            Process p = Process.Start(info);
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Assert.True(p.ExitCode == 0, output + p.StandardError.ReadToEnd());
            Assert.Contains("play Air", output);

            ImageResult frame = ImageResult.FromMemory(File.ReadAllBytes(Path.Combine(outDir, "frame-310.png")), ColorComponents.RedGreenBlueAlpha);
            // Logo height in screen pixels is 40 art pixels times scale times 0.75: 60 at scale 2,
            // 120 at scale 4.
            int logoHeight = (int)(40 * scale * 0.75f);
            // The row to scan is 35% of the height left beside the logo, plus half the logo. For
            // height 400 at scale 2 that is (400 - 60) * 0.35 = 119, plus 30, so row 149.
            int row = (int)((height - logoHeight) * 0.35f) + logoHeight / 2;
            int x0 = frame.Width / 2;
            int left = x0, right = x0;
            while (left > 0 && SamePixel(frame, left - 1, row, x0)) left--;
            while (right < frame.Width - 1 && SamePixel(frame, right + 1, row, x0)) right++;
            // The run of pixels matching the centre must be exactly the logo's width: 128 * 2 *
            // 0.75 = 192 pixels at scale 2, 384 at scale 4.
            Assert.Equal((int)(128 * scale * 0.75f), right - left + 1);
        }

        /// <summary>
        /// Compares pixel (x, y) with (x0, y) channel by channel; (y * width + x) * 4 + c indexes
        /// channel c in the RGBA bytes.
        /// </summary>
        static bool SamePixel(ImageResult image, int x, int y, int x0)
        {
            for (int c = 0; c < 4; c++)
                if (image.Data[(y * image.Width + x) * 4 + c] != image.Data[(y * image.Width + x0) * 4 + c]) return false;
            return true;
        }

        [Fact]
        public void J2_LogoPlaysStaticAndGlassBreakThenGoesInGameAfterAbout9s()
        {
            string boot = string.Join("\n", GameFixture.Boot);
            Assert.Contains("play Static", boot);
            Assert.Contains("play GlassBreak", boot);
            Assert.Contains("stop Static", boot);
            // LogoEndFrame counts the frames the fixture stepped until the InGame state, capped at
            // 700. At 60 frames a second, 480 to 600 frames is 8 to 10 s.
            Assert.InRange(GameFixture.LogoEndFrame, 8 * 60, 10 * 60);
        }

        [Fact]
        public void J3_IntroCaptionsWithBellsThenTitleWithAirMusic()
        {
            string intro = string.Join("\n", GameFixture.Boot.Where(l => !l.StartsWith("state ")));
            Assert.Contains("play Bells", intro);
            Assert.Contains("The King is Dead!", GameFixture.Caption);
            Assert.Contains("play Air", intro);
            Assert.True(GameFixture.TitleShown, "the title shows \"Tap to Start\"");
        }

        [Fact]
        public void J4_NewGameRunsThePreludeAndHandsOverControl()
        {
            int mark = G.Mark;
            G.Restart();
            Assert.Equal("IntroInitial", G.Game.CurrentRoom.Name);
            Assert.Contains(G.Lines(mark), l => l.Contains("play Shimmer"));
            Assert.False(G.Player.Enabled);
            G.Step(240);
            Assert.True(G.Player.X > 100, "the hero walked to his father");
            // Each Tap takes 21 frames: key down for one frame, up the next, then 20 settle
            // frames.
            for (int i = 0; i < 4; i++) G.Tap(KeyCode.Return, 20);
            Assert.True(G.Player.Enabled, "the prelude hands over control");
        }
    }
}
