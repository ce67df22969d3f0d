/*
 * Vertical menu of option rows that keeps each row's Selected flag in step with the menu's
 * selected index. It plays a move sound only for moves made by the user, and lets a touch press
 * select the row under the finger.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine {
	public class OptionsMenu : UIMenu {

		public OptionsMenu() {

		}

		public OptionsMenu(List<OptionsMenuItem> menuItems) {
			SetMenuItems(menuItems);
		}

		/// <summary>
		/// Replaces all current rows with the given list and marks the first one as selected, so
		/// the list must not be empty.
		/// </summary>
		public void SetMenuItems(List<OptionsMenuItem> menuItems) {
			Children.Clear();
			foreach (OptionsMenuItem item in menuItems) {
				Children.Add(item);
			}

			(Children[0] as OptionsMenuItem).Selected = true;
		}

		/// <summary>
		/// Re-reads every row's bound property, so labels catch up after values are changed outside
		/// the menu.
		/// </summary>
		public void UpdateBindings() {
			foreach (OptionsMenuItem option in Children) {
				option.UpdateBinding();
			}
		}

		public override void SelectionChanged(int oldIndex, int newIndex, bool userInitiated) {
			base.SelectionChanged(oldIndex, newIndex, userInitiated);

			// Moves by touch pass userInitiated as false, and wrapping onto the same index counts
			// as no move, so neither plays the move sound.
			if (userInitiated && oldIndex != newIndex) {
				PixGame.Instance.PlaySound("MenuMove");
			}

			(Children[oldIndex] as OptionsMenuItem).Selected = false;
			(Children[newIndex] as OptionsMenuItem).Selected = true;
		}

		public override bool HandleTouch(PixTouch touch) {
			if (touch.TouchState == EPixTouchState.Pressed) {
				UIElement element = FindChildContainingPoint(touch.Position);
				if (element != null) {
					// Selection happens before the base handling, so the touched row is already
					// selected when the touch is passed on.
					SelectIndex(children.IndexOf(element), false);
				}
			}

			return base.HandleTouch(touch);
		}
	}
}
