namespace PixelEngine {
	/// <summary>
	/// Toggles a bound bool property, showing text1 for false and text2 for true.
	/// </summary>
	public class BooleanOptionsMenuItem : OptionsMenuItem {
		private object srcObject;
		private string property;
		private bool invert;
		private string text1;
		private string text2;

		public BooleanOptionsMenuItem(string name, object srcObject, string property, string text1, string text2, bool invert) : base(name, true) {
			this.srcObject = srcObject;
			this.property = property;
			this.text1 = text1;
			this.text2 = text2;
			this.invert = invert;

			// Puts the value text into the row, which the base constructor leaves out when its
			// flag is true.
			valueStack.Children.Add(valueText);
			UpdateBinding();
		}

		public bool GetValue() {
			return (bool)(srcObject.GetType().GetProperty(property).GetValue(srcObject, null));
		}

		public void SetValue(bool value) {
			srcObject.GetType().GetProperty(property).SetValue(srcObject, value, null);
			UpdateBinding();
		}

		public override void UpdateBinding() {
			base.UpdateBinding();

			bool value = GetValue();
			// With invert set, the labels swap: a true property shows text1.
			if (invert) {
				value = !value;
			}

			if (value) {
				ValueText.Text = text2;
			}
			else {
				ValueText.Text = text1;
			}
		}

		public override void HandleInput(PixInputManager inputManager) {
			base.HandleInput(inputManager);

			// Left, right and select all flip the value, since there are only two states.
			if (inputManager.WasClicked("MenuLeft") || inputManager.WasClicked("MenuRight") || inputManager.WasClicked("MenuSelect")) {
				PixGame.Instance.PlaySound("MenuSelect");
				SetValue(!GetValue());
			}
		}
	}
}
