/*
 * Boolean option row bound by reflection to a named property on a source object: GetValue and
 * SetValue read and write that property, UpdateBinding turns the result into a label, and
 * HandleInput flips it. Each SetValue goes through UpdateBinding, so the shown label follows every
 * change made here.
 */
namespace PixelEngine {
	/// <summary>
	/// Toggles a bound bool property, showing offText for false and onText for true.
	/// </summary>
	public class BooleanOptionsMenuItem : OptionsMenuItem {
		private object srcObject;
		private string property;
		private bool invert;
		private string offText;
		private string onText;

		public BooleanOptionsMenuItem(string name, object srcObject, string property, string offText, string onText, bool invert) : base(name, true) {
			this.srcObject = srcObject;
			this.property = property;
			this.offText = offText;
			this.onText = onText;
			this.invert = invert;

			// Puts the value label into the row before the first UpdateBinding fills in its text.
			valueStack.Children.Add(valueText);
			UpdateBinding();
		}

		public bool GetValue() {
			// The property is looked up by name on every call, and the boxed result is unboxed
			// straight to bool.
			return (bool)(srcObject.GetType().GetProperty(property).GetValue(srcObject, null));
		}

		public void SetValue(bool value) {
			srcObject.GetType().GetProperty(property).SetValue(srcObject, value, null);
			UpdateBinding();
		}

		public override void UpdateBinding() {
			base.UpdateBinding();

			bool value = GetValue();
			// With invert set, the labels swap: a true property shows offText.
			if (invert) {
				value = !value;
			}

			if (value) {
				ValueText.Text = onText;
			}
			else {
				ValueText.Text = offText;
			}
		}

		public override void HandleInput(PixInputManager inputManager) {
			base.HandleInput(inputManager);

			// Left, right and select all do the same thing here, because a two-state value has
			// only one other state to move to.
			if (inputManager.WasClicked("MenuLeft") || inputManager.WasClicked("MenuRight") || inputManager.WasClicked("MenuSelect")) {
				PixGame.Instance.PlaySound("MenuSelect");
				SetValue(!GetValue());
			}
		}
	}
}
