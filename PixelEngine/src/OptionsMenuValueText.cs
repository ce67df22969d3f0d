/*
 * Value label for an option row that holds either a touch button or a plain text block, and
 * forwards Text to whichever of the two was created.
 */
namespace PixelEngine {
	public class OptionsMenuValueText : UIElementWrapper {
		private bool isTouchable;

		public string Text {
			get {
				if (Child is TextTouchButton) {
					return (Child as TextTouchButton).Text;
				}
				else {
					return (Child as TextBlock).Text;
				}
			}
			set {
				if (Child is TextTouchButton) {
					(Child as TextTouchButton).Text = value;
				}
				else {
					(Child as TextBlock).Text = value;
				}
			}
		}

		public OptionsMenuValueText(bool isTouchable) {
			this.isTouchable = isTouchable;
			// The wrapper stretches to fill the free width while its child is right-aligned and
			// vertically centered, so the value sits against the row's right edge.
			HorizontalAlignment = EHorizontalAlignment.Stretch;
			// The touch button is built only when the platform supports touch and the caller asks
			// for it; in every other case a non-interactive text block is used. Both get the
			// shared options font and color.
			if (PixGameBase.SupportsTouch && isTouchable) {
				TextTouchButton button = new TextTouchButton("MenuSelect", "Blah");
				button.VerticalAlignment = EVerticalAlignment.Center;
				button.HorizontalAlignment = EHorizontalAlignment.Right;
				button.Font = OptionsMenuItem.Font;
				button.TextColor = OptionsMenuItem.TextColor;
				Child = button;
			}
			else {
				TextBlock text = new TextBlock("Blah");
				text.VerticalAlignment = EVerticalAlignment.Center;
				text.HorizontalAlignment = EHorizontalAlignment.Right;
				text.Font = OptionsMenuItem.Font;
				text.TextColor = OptionsMenuItem.TextColor;
				Child = text;
			}
		}
	}
}
