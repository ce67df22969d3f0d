/*
 * Shows the about screen as a centred stack of credit text and two logo buttons inside a dialog.
 * The constructor builds the whole dialog and hands it to the base class through Element. Link
 * handling depends on AppStore.CanOpenURLs. When it is true, the dialog gains a website input and
 * Update opens a page when a logo button's name is released. Start and Stop clear pressed input so
 * presses do not leak between this screen and the state beneath it.
 */
using PixelEngine;

namespace Ascent
{
	public class AboutDisplayState : UIGameState
	{
		public AboutDisplayState()
		{
			var stack = new VerticalStack() {
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Center
            };

            stack.Children.Add(new TextBlock("Ascent of Kings v1.6 - A Brightwell Studio Game\nCopyright 2013 Jordan Reyes\n\nVisit us on the web at www.brightwell.example\n\n"));
            stack.Children.Add(new LogoTouchButton("Facebook", "LogoFacebook", "Facebook:\nfacebook.com/BrightwellStudio"));
            stack.Children.Add(new LogoTouchButton("Twitter", "LogoTwitter", "Twitter:\n@BrightwellStudio"));

			var dialog = new InputDialog(
				PixGame.Instance.GetImage("PauseMenuOutline"),
				stack)
			{
				HorizontalAlignment = EHorizontalAlignment.Left,
				VerticalAlignment = EVerticalAlignment.Top
			};

            // The website input is added only on platforms that can open URLs; otherwise the
            // dialog offers only Close.
            if (AppStore.CanOpenURLs)
            {
                // CloseOnInput is false so the dialog stays open after the browser is launched.
                dialog.AddInput(new DialogInput()
                {
                    Text = "Visit Website",
                    ButtonName = "VisitWebsite",
                    Action = PixGame.Instance.ShowWebsite,
                    CloseOnInput = false
                });
            }

			// Close pops this state, and CloseOnInput also dismisses the dialog.
			dialog.AddInput(new DialogInput()
			{
				Text = "Close",
				ButtonName = "MenuBack",
				Action = Close,
				CloseOnInput = true
			});

			Element = dialog;
		}

		public override void Start()
		{
			base.Start();

			// Clearing here stops the press that opened this screen from being read again as a
			// release of one of its buttons.
			PixGameBase.InputManager.ClearPressed();
		}

		public override void Stop()
		{
			base.Stop();

			// Clearing on exit keeps the Close press from reaching the state that becomes active
			// next.
			PixGameBase.InputManager.ClearPressed();
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

            // These names are the same ones given to the two LogoTouchButtons in the constructor.
            // Because of the else-if, at most one link opens per frame.
            if (AppStore.CanOpenURLs)
            {
                if (PixGameBase.InputManager.WasReleased("Facebook"))
                {
                    PixGame.Instance.OpenUrl("http://facebook.com/brightwellstudio");
                }
                else if (PixGameBase.InputManager.WasReleased("Twitter"))
                {
                    PixGame.Instance.OpenUrl("http://twitter.com/BrightwellStudio");
                }
            }
		}

		private void Close()
		{
			PixGame.Instance.PopGameState();
		}
	}
}
