/*
 * Percent option row bound by reflection to a float property, limited to the range MinValue to
 * MaxValue (0 to 1 by default) and shown as a whole percentage. It has two modes: discrete steps
 * of 0.1 on left and right clicks, or continuous change driven by analog axes each frame. Touch
 * buttons on either side of the value are added only on touch-capable platforms.
 */
using System;
using System.Text;

namespace PixelEngine {
	public class PercentOptionsMenuItem : OptionsMenuItem {
		private object srcObject;
		private string property;

		public float MinValue { get; set; }
		public float MaxValue { get; set; }
		public bool IsContinuous { get; set; }

		public PercentOptionsMenuItem(string name, object srcObject, string property) : base(name, false) {
			this.srcObject = srcObject;
			this.property = property;
			MinValue = 0;
			MaxValue = 1;
			IsContinuous = false;

			if (PixGameBase.SupportsTouch) {
				valueStack.Children.Insert(0, new TextTouchButton("Left", "Down") { HorizontalAlignment = EHorizontalAlignment.Left });
			}

			valueText.HorizontalPadding = 10;

			float stringWidth;
			float stringHeight;
			OptionsMenuItem.Font.MeasureString(new StringBuilder("100%"), out stringWidth, out stringHeight);
			// The width is fixed from the widest expected text, "100%", plus 20 percent extra
			// space, so shorter values such as "5%" do not make the row shift.
			valueText.Width = stringWidth * 1.2f;

			if (PixGameBase.SupportsTouch) {
				valueStack.Children.Add(new TextTouchButton("Right", "Up") { HorizontalAlignment = EHorizontalAlignment.Right });
			}

			UpdateBinding();
		}

		public float GetValue() {
			return (float)(srcObject.GetType().GetProperty(property).GetValue(srcObject, null));
		}

		public void SetValue(float value) {
			srcObject.GetType().GetProperty(property).SetValue(srcObject, value, null);
			UpdateBinding();
		}

		public override void UpdateBinding() {
			base.UpdateBinding();

			float value = GetValue();
			// The value is rounded before it is truncated. For example, 0.456 becomes 45.6, which
			// rounds to 46 and displays as "46%".
			ValueText.Text = ((int)Math.Round(value * 100)).ToString() + "%";
		}

		public override void HandleInput(PixInputManager inputManager) {
			base.HandleInput(inputManager);

			if (IsContinuous) {
				// Two axes are added together, so pushing both fully in the same direction doubles
				// the speed.
				float x = PixGameBase.InputManager.GetAxis("MoveLeftRight") + PixGameBase.InputManager.GetAxis("LookLeftRight");
				if (x != 0) {
					// The change is scaled by frame time. A full axis of 1 held for one second
					// adds 0.2, which is 20 percentage points. No sound plays in this mode because
					// the value can change on every frame.
					SetValue(PixUtil.Clamp(GetValue() + x * PixGame.Instance.SecondsElapsed * 0.2f, MinValue, MaxValue));
				}
			}
			else {
				if (inputManager.WasClicked("MenuLeft") || inputManager.WasClicked("Left")) {
					PixGame.Instance.PlaySound("MenuSelect");
					// Each click moves the value by 0.1 (10 points) and is clamped, so at 0.05 a
					// left click gives 0, not -0.05.
					SetValue(PixUtil.Clamp(GetValue() - 0.1f, MinValue, MaxValue));
				}
				else if (inputManager.WasClicked("MenuRight") || inputManager.WasClicked("Right")) {
					PixGame.Instance.PlaySound("MenuSelect");
					SetValue(PixUtil.Clamp(GetValue() + 0.1f, MinValue, MaxValue));
				}
			}
		}
	}
}
