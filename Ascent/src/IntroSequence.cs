/*
 * Runs the title screen as timed script steps: story captions with bell sounds, then the logo and
 * a start prompt that waits for input before the game begins. Three ScriptedSequence objects are
 * built up front, but only introSequence is played; SwitchToEnding swaps in the ending captions,
 * and removal swaps in the prompt-only script. The skippable and needClickToSkip flags are set by
 * the steps' start actions, and Update uses them to decide how far a click jumps ahead.
 */
using PixelEngine;
using Microsoft.Xna.Framework;

namespace Ascent
{
    public class IntroSequence : PixObject
    {
        PixText text;
        PixDrawable logo;
        PixText pressStartText;
        ScriptedSequence introSequence;
        ScriptedSequence endingSequence;
        ScriptedSequence pressStartSequence;
        /// <summary>
        /// skippable lets input jump ahead; needClickToSkip marks a step where a skip stops, so
        /// together the two flags set skip checkpoints.
        /// </summary>
        bool skippable = false;
        bool needClickToSkip = false;

        public IntroSequence()
        {
            text = new PixText();
            text.Scale = 1.5f;
            text.DrawAbsolute = true;

            logo = new PixDrawable();
            logo.Image = PixGame.Instance.GetImage("AscentLogo");
            logo.Scale = PixGame.PixelScale * 0.75f;
            logo.DrawAbsolute = true;

            // The prompt wording follows the active input: controller (with a store-specific
            // button label), touch, or mouse.
            if (PixGameBase.InputManager.UseControllerAsPrimaryInput())
            {
				if (AppStore.StoreType == EAppStore.AmazonLuna)
				{
					pressStartText = new PixText("Press 'O' Button to Start");
				}
				else
				{
					pressStartText = new PixText("Press Start");
				}
            }
            else
            {
                if (AscentGame.UseTouchInput)
                {
                    pressStartText = new PixText("Tap to Start");
                }
                else
                {
                    pressStartText = new PixText("Click to Start");
                }
            }
            pressStartText.Scale = 1.5f;
            pressStartText.DrawAbsolute = true;

            // Steps with StepLengthSeconds advance on time; the logo step instead waits on
            // FinishCheck until input arrives, and then EndIntro runs. The third step clears
            // needClickToSkip and the eighth sets it again, so a skip from the early captions runs
            // on to the "Let all men" caption before stopping.
            introSequence = new ScriptedSequence() { Steps = new SequenceStep[]
            {
                new SequenceStep () { StepLengthSeconds = 1, StartAction = delegate() { needClickToSkip = true; skippable = true; } },
				new SequenceStep () { StepLengthSeconds = 2.5f, StartAction = delegate () { SetText("The King is Dead!"); PixGame.Instance.PlaySound("Bells");} },
				new SequenceStep () { StepLengthSeconds = 0.5f, StartAction = delegate () { SetText(""); needClickToSkip = false; } },
				new SequenceStep () { StepLengthSeconds = 2.5f, StartAction = delegate () { SetText("The King is Dead!"); PixGame.Instance.PlaySound("Bells");} },
				new SequenceStep () { StepLengthSeconds = 0.5f, StartAction = delegate () { SetText(""); } },
				new SequenceStep () { StepLengthSeconds = 3.5f, StartAction = delegate () { SetText("We will choose our next leader\nas we have always done."); } },
				new SequenceStep () { StepLengthSeconds = 0.5f, StartAction = delegate () { SetText(""); } },
				new SequenceStep () { StepLengthSeconds = 3.5f, StartAction = delegate () { SetText("Let all men of ambition take up\nthe trial of the Ascent of Kings!"); needClickToSkip = true; } },
				new SequenceStep () { StepLengthSeconds = 0.5f, StartAction = delegate () { SetText(""); needClickToSkip = false; } },
                new SequenceStep () { StepLengthSeconds = 1 },
                new SequenceStep () { StartAction = ShowLogo, FinishCheck = delegate(ScriptedSequence x) { return PixGameBase.InputManager.GetInitialInput(true, true);} },
                new SequenceStep () { StartAction = EndIntro }
            } };

            // Played once the intro has been removed, so a later return shows only the logo and
            // prompt.
            pressStartSequence = new ScriptedSequence()
            {
                Steps = new SequenceStep[]
                {
                    new SequenceStep () { StartAction = ShowLogo, FinishCheck = delegate(ScriptedSequence x) { return PixGameBase.InputManager.GetInitialInput(true, true);} },
                    new SequenceStep () { StartAction = EndIntro }
                }
            };

            // The first step sets needClickToSkip and no later step clears it, so each click here
            // advances exactly one step until ShowLogo turns skipping off.
            endingSequence = new ScriptedSequence() { Steps = new SequenceStep[]
            {
				new SequenceStep () { StepLengthSeconds = 1, StartAction = delegate() { needClickToSkip = true; skippable = true; } },
                new SequenceStep () { StepLengthSeconds = 2.5f, StartAction = delegate () { SetText("A new King has Ascended!"); PixGame.Instance.PlaySound("Bells");} },
				new SequenceStep () { StepLengthSeconds = 0.5f, StartAction = delegate () { SetText(""); } },
				new SequenceStep () { StepLengthSeconds = 2.5f, StartAction = delegate () { SetText("Long live the King!"); PixGame.Instance.PlaySound("Bells");} },
				new SequenceStep () { StepLengthSeconds = 0.5f, StartAction = delegate () { SetText(""); } },
                new SequenceStep () { StepLengthSeconds = 1 },
                new SequenceStep () { StartAction = ShowLogo, FinishCheck = delegate(ScriptedSequence x) { return PixGameBase.InputManager.GetInitialInput(true, true);} },
                new SequenceStep () { StartAction = EndIntro }
            } };
        }

        public void SwitchToEnding()
        {
            // Replaces the script that gets played; AddedToGame is where that script is started.
            introSequence = endingSequence;
        }

        public void ShowLogo()
        {
            // Clearing skippable stops any skip loop in Update, so skipping always halts at the
            // logo.
            skippable = false;
            PixGame.Instance.PlayBackgroundMusic("Air");
            logo.X = (PixGame.Instance.ScreenWidth - logo.Width) / 2;
            // The logo sits 35% of the way down the free vertical space; the prompt goes 10 game
            // pixels above the bottom edge.
            logo.Y = (PixGame.Instance.ScreenHeight - logo.Height) * 0.35f;
            PixGame.Instance.AddObject(logo);

            pressStartText.X = (PixGame.Instance.ScreenWidth - pressStartText.Width) / 2;
            pressStartText.Y = PixGame.Instance.ScreenHeight - pressStartText.Height - PixGame.PixelScale * 10;
            PixGame.Instance.AddObject(pressStartText);
        }

        public void SetText(string txt)
        {
            text.Clear();
            text.Append(txt);

            // Recentred after every change, because the text's width and height depend on its
            // content.
            text.X = (PixGame.Instance.ScreenWidth - text.Width) / 2;
            text.Y = (PixGame.Instance.ScreenHeight - text.Height) / 2;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            introSequence.Start();
            PixGame.Instance.AddObject(text);
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();

            // The next time this object is added, only the logo and prompt are shown.
            introSequence = pressStartSequence;

            PixGame.Instance.RemoveObject(text);
            PixGame.Instance.RemoveObject(logo);
            PixGame.Instance.RemoveObject(pressStartText);
        }

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

            // A skip replaces this frame's timed update. The loop calls NextStep at least once and
            // keeps going while skippable is set and needClickToSkip is not, relying on the steps'
            // start actions to change those flags.
            if (skippable && (PixGameBase.InputManager.WasClicked("Interrupt") || PixGameBase.InputManager.GetInitialInput(true, false)))
            {
                do
                {
                    introSequence.NextStep();
                }
                while (skippable && !needClickToSkip);
            }
            else
            {
                introSequence.Update(secondsElapsed);
            }
        }

		void EndIntro()
        {
            // Clears pressed input so the press that dismissed the prompt is not also seen by the
            // game.
            PixGameBase.InputManager.ClearPressed();
            PixGame.Instance.RemoveObject(this);
            InGameState.Instance.StartGame();
        }
    }
}
