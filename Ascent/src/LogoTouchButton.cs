/*
 * Shows a stretched button with a logo image beside bottom-aligned text. It highlights while
 * pressed only when the platform can open URLs, so on other platforms the buttons give no press
 * feedback.
 */
using PixelEngine;

namespace Ascent
{
	public class LogoTouchButton : TouchButton
	{
		public LogoTouchButton(string name, string imageName, string text)
			: base(name)
		{
			HorizontalAlignment = EHorizontalAlignment.Stretch;

			// The image comes first, then the text with horizontal padding, laid out left to
			// right.
			var stack = new HorizontalStack();

			stack.Children.Add(new ImageElement(imageName));
			stack.Children.Add(new TextBlock(text) 
            {
				VerticalAlignment = EVerticalAlignment.Bottom,
				HorizontalPadding = PixGame.PixelScale * 5
			});

			Child = stack;
		}
		
		protected override void PressedChanged()
		{
			base.PressedChanged();

            if (AppStore.CanOpenURLs)
            {
                if (Pressed)
                {
                    // This is a semi-transparent tint while pressed, and it is cleared to
                    // transparent on release.
                    BackgroundColor = new PixColor(1, 1, 1, 0.5f);
                }
                else
                {
                    BackgroundColor = PixColor.Transparent;
                }
            }
		}
	}
}
