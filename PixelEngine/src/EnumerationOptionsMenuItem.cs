/*
 * Cycling option row that stores an int property on a source object and shows values[property] as
 * its label. The stored int is used directly as an index into values, so it must lie between 0 and
 * values.Length - 1.
 */
namespace PixelEngine {
	public class EnumerationOptionsMenuItem : OptionsMenuItem {
		private object srcObject;
		private string property;
		private string[] values;

		public EnumerationOptionsMenuItem(string name, object srcObject, string property, string[] values) : base(name, true) {
			this.srcObject = srcObject;
			this.property = property;
			this.values = values;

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
			// For example, with values {"Low","Mid","High"} and a property value of 1, the label
			// shows "Mid".
			ValueText.Text = values[GetValue()];
		}

		public override void HandleInput(PixInputManager inputManager) {
			base.HandleInput(inputManager);

			if (inputManager.WasClicked("MenuRight") || inputManager.WasClicked("MenuSelect")) {
				PixGame.Instance.PlaySound("MenuSelect");
				// Stepping forward wraps around. With three values, stepping from 2 gives 3, which
				// equals Length and so becomes 0.
				int newValue = GetValue() + 1;
				if (newValue == values.Length)
					newValue = 0;
				SetValue(newValue);
			}
			else if (inputManager.WasClicked("MenuLeft")) {
				PixGame.Instance.PlaySound("MenuSelect");
				int newValue = GetValue() - 1;
				// Stepping back from 0 gives -1, which wraps to the last index, 2 when there are
				// three values.
				if (newValue < 0)
					newValue = values.Length - 1;
				SetValue(newValue);
			}
		}
	}
}
