/*
 * An options screen runs as a game state and pauses the game while open. A centered framed dock
 * holds a menu of settings bound to named properties, plus a Back button. Which items appear
 * depends on the platform: volume always, screen calibration only when DoScreenConfiguration is
 * set, and control size only with touch input.
 */
using Microsoft.Xna.Framework;
using PixelEngine;
using System.Collections.Generic;

namespace Ascent
{
	public class OptionsMenuState : UIGameState
	{
		public OptionsMenuState ()
		{
			var background = new NinePatch( PixGame.Instance.GetImage("PauseMenuOutline"))
			{ 	
				HorizontalAlignment = EHorizontalAlignment.Center,
				VerticalAlignment = EVerticalAlignment.Middle
			};
			this.Element = background;

			dock = new Dock
			{
				HorizontalAlignment = EHorizontalAlignment.Center,
				VerticalAlignment = EVerticalAlignment.Middle,
			};

			background.Child = dock;

			var items = new List<OptionsMenuItem>
			{
				new PercentOptionsMenuItem("Sound Volume:",AscentGame.Instance,"MasterVolume")
			};

			if(AscentGame.DoScreenConfiguration)
			{
				items.Add ( new ScreenCalibrationOptionsMenuItem () );
			}

			if(AscentGame.UseTouchInput)
			{
				items.Add ( new IntegerOptionsMenuItem("Control Size:",InGameState.Instance,"ButtonScale"){MinValue = 1, MaxValue = 10} );
			}


			menu = new OptionsMenu(items)
			{
				HorizontalAlignment = EHorizontalAlignment.Left,
				VerticalAlignment = EVerticalAlignment.Bottom
			};
			dock.Children.Add (menu);

			int horizPadding = PixGame.PixelScale*5;
			int vertPadding = PixGame.PixelScale*5;

			// On these two stores, the Back button is padded by 10% of the screen instead. On a
			// 1920-wide screen, that is 192 pixels.
			if(AppStore.StoreType == EAppStore.Ouya || AppStore.StoreType == EAppStore.AppleTV)
			{
				horizPadding = (int)(PixGame.Instance.ScreenWidth*0.1f);
				vertPadding = (int)(PixGame.Instance.ScreenHeight*0.1f);
			}

			dock.Children.Add (new DialogButton("MenuBack","Back")
				{
					HorizontalAlignment = EHorizontalAlignment.Right,
					HorizontalPadding = horizPadding,
					VerticalAlignment = EVerticalAlignment.Top,
					VerticalPadding = vertPadding
				}
			);
		}

		bool wasPaused;

		Dock dock;
		OptionsMenu menu;

		public override void Start ()
		{
			base.Start ();
			menu.UpdateBindings ();

			// Clears pressed input so the press that opened this screen is not read again by the
			// menu.
			PixGameBase.InputManager.ClearPressed ();

			wasPaused = PixGame.Instance.Paused;
			// Remembers whether the game was already paused, so that Stop resumes only a pause
			// this screen made.
			if(!wasPaused)
			{
				PixGame.Instance.PauseGame ();
			}
		}

		public override void Stop ()
		{
			base.Stop ();
			if(!wasPaused)
			{
				PixGame.Instance.ResumeGame ();
			}

			PixGameBase.InputManager.ClearPressed ();
		}

		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);

			if(PixGameBase.InputManager.WasClicked ("MenuBack"))
			{
				PixGame.Instance.PlaySound ("MenuBack");

				PixGameBase.InputManager.ClearPressed ();
				PixGame.Instance.PopGameState ();
			}
		}
	}

	public class ScreenCalibrationOptionsMenuItem : PercentOptionsMenuItem
	{
		public ScreenCalibrationOptionsMenuItem()
			:base("Screen Size: ",AscentGame.Instance,"TitleSafePercent")
		{
			// The title-safe scale is limited to 80–100% and adjusts continuously rather than in
			// steps.
			this.MinValue = 0.8f;
			this.MaxValue = 1.0f;
			this.IsContinuous = true;
		}
	}
}
