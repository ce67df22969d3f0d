/*
 * Menu entry that runs the delegate given to its constructor each time MenuSelect is clicked while
 * the entry is handling input.
 */
using System;

namespace PixelEngine {
	public class ActionOptionsMenuItem : OptionsMenuItem {
		private Action action;

		public ActionOptionsMenuItem(string text, Action action) : base(text, true) {
			this.action = action;
		}

		public override void HandleInput(PixInputManager inputManager) {
 			base.HandleInput(inputManager);

			if (inputManager.WasClicked("MenuSelect")) {
				action();
			}
		}
	}
}
