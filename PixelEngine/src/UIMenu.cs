/*
 * Vertical list in which one child at a time is selected by index. Input goes only to the selected
 * child, and MenuNext or MenuPrevious then moves the selection. All moves go through SelectIndex,
 * which wraps at both ends and calls SelectionChanged for subclasses to react.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace PixelEngine {
	public class UIMenu : VerticalStack {
		protected int selectedIndex = 0;

		public int SelectedIndex {
			get {
				return selectedIndex;
			}
			// The setter changes the index directly, without calling SelectionChanged.
			set {
				selectedIndex = value;
			}
		}

		public override void HandleInput(PixInputManager inputManager) {
			if (children.Count > 0) {
				// The selected child gets this frame's input before the selection moves, so a
				// click is handled by the row that was selected when it happened.
				children[selectedIndex].HandleInput(inputManager);
				int startIndex = selectedIndex;

				if (inputManager.WasClicked("MenuNext")) {
					// Skips hidden children. If none are visible, it stops back at the start.
					do {
						SelectIndex(selectedIndex + 1);
					} while (!Children[selectedIndex].Visible && selectedIndex != startIndex);
				}

				if (inputManager.WasClicked("MenuPrevious")) {
					do {
						SelectIndex(selectedIndex - 1);
					} while (!Children[selectedIndex].Visible && selectedIndex != startIndex);
				}
			}
		}

		public void SelectIndex(int index) {
			SelectIndex(index, true);
		}

		public void SelectIndex(int index, bool userInitiated) {
			if (index == children.Count) index = 0;
			if (index < 0) index = children.Count - 1;

			// SelectionChanged runs before selectedIndex is updated, so overrides still see the
			// old index in the field. Wrapping only covers one step past either end: Count becomes
			// 0 and -1 becomes Count - 1.
			SelectionChanged(selectedIndex, index, userInitiated);

			selectedIndex = index;
		}

		public virtual void SelectionChanged(int oldIndex, int newIndex, bool userInitiated) {
		}
	}
}
