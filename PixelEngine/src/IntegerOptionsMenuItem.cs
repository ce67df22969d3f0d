/*
 * Integer option row bound by reflection to a named int property. The value is stepped by one,
 * stays within MinValue and MaxValue, and is shown as plain digits between two touch buttons.
 */
using System.Text;

namespace PixelEngine {
	public class IntegerOptionsMenuItem : OptionsMenuItem {
		private object srcObject;
		private string property;

		public int MinValue { get; set; }
		public int MaxValue {
			get {
				return maxValue;
			}
			// Setting MaxValue also resizes the value label to 1.5 times the measured width of the
			// largest number. For example, MaxValue 100 measures "100". This keeps the row from
			// changing width as the digits change.
			set {
				maxValue = value;
				float stringWidth;
				float stringHeight;
				OptionsMenuItem.Font.MeasureString(new StringBuilder(MaxValue.ToString()), out stringWidth, out stringHeight);
				valueText.Width = stringWidth * 1.5f;
			}
		}
		private int maxValue;

		public IntegerOptionsMenuItem(string name, object srcObject, string property) : base(name, false) {
			this.srcObject = srcObject;
			this.property = property;
			MinValue = 0;
			// MaxValue is set through its property so that the label width is measured now, before
			// the buttons are placed around the label.
			MaxValue = 10;
			
			// Inserting at index 0 puts this button to the left of the value label, and Add below
			// puts the other button after it.
			valueStack.Children.Insert(0, new TextTouchButton("Left", "Down") { HorizontalAlignment = EHorizontalAlignment.Left });

			valueText.HorizontalPadding = 10;

			valueStack.Children.Add(new TextTouchButton("Right", "Up") { HorizontalAlignment = EHorizontalAlignment.Right });

			UpdateBinding();
		}

		public int GetValue() {
			return (int)(srcObject.GetType().GetProperty(property).GetValue(srcObject, null));
		}

		public void SetValue(int value) {
			srcObject.GetType().GetProperty(property).SetValue(srcObject, value, null);
			UpdateBinding();
		}

		public override void UpdateBinding() {
			base.UpdateBinding();

			int value = GetValue();
			ValueText.Text = value.ToString();
		}

		public override void HandleInput(PixInputManager inputManager) {
			base.HandleInput(inputManager);

			if (inputManager.WasClicked("MenuLeft") || inputManager.WasClicked("Left")) {
				PixGame.Instance.PlaySound("MenuSelect");
				// The value is clamped after stepping, so at the limit it stays put. For example,
				// with MinValue 0 and value 0, MenuLeft gives -1, which is clamped back to 0. The
				// sound still plays.
				SetValue(PixUtil.Clamp(GetValue() - 1, MinValue, MaxValue));
			}
			else if (inputManager.WasClicked("MenuRight") || inputManager.WasClicked("Right")) {
				PixGame.Instance.PlaySound("MenuSelect");
				SetValue(PixUtil.Clamp(GetValue() + 1, MinValue, MaxValue));
			}
		}
	}
}
