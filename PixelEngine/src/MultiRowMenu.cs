/*
 * Arranges selectable items in rows of a vertical stack and tracks one selected item by its row
 * number and its position within that row. Rows are built by calling StartRow and then AddMenuItem
 * for that row's items. Taps, MenuSelect and the four direction inputs act on or move the
 * selection, and each change clears IsHighlighted on the old item and sets it on the new one. Rows
 * are cast to HorizontalStack and items to IUISelectable with as, and the results are used
 * directly.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
    public class MultiRowMenu : VerticalStack
    {
        private HorizontalStack currentRow;

        private int selectedRow;
        private int selectedRowIndex;

        /// <summary>
        /// Returns null when there are no rows or the selected row is empty. Left and right
        /// movement relies on that null to step past empty rows.
        /// </summary>
        public UIElement SelectedItem
        {
            get
            {
                if (Children.Count > 0)
                {
                    if ((Children[selectedRow] as HorizontalStack).Children.Count > 0)
                    {
                        return (Children[selectedRow] as HorizontalStack).Children[selectedRowIndex];
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Unlike SelectedItem, this does no count check, so it needs at least one row.
        /// </summary>
        protected HorizontalStack SelectedRow
        {
            get
            {
                return Children[selectedRow] as HorizontalStack;
            }
        }

        public MultiRowMenu()
        {
            selectedRow = 0;
            selectedRowIndex = 0;
        }


        public void StartRow()
        {
            currentRow = new HorizontalStack() { HorizontalAlignment = EHorizontalAlignment.Stretch };
            Children.Add(currentRow);
        }

        /// <summary>
        /// Adds to the row made by the latest StartRow call, so StartRow has to come first.
        /// </summary>
        public void AddMenuItem(IUISelectable item)
        {
            currentRow.Children.Add(item as UIElement);
        }

        public override void VisibilityChanged()
        {
            base.VisibilityChanged();
            if (SelectedItem != null)
            {
                (SelectedItem as IUISelectable).IsHighlighted = true;
            }
        }

        /// <summary>
        /// A tap is resolved first to the row under the point, then to the item in that row. Only
        /// when both are found is the selection moved, highlighted and selected, the pressed input
        /// cleared, and the gesture reported as handled. Anything else goes to the base handler.
        /// </summary>
        public override bool HandleGesture(PixGesture gesture)
        {
            if (gesture.GestureType == EPixGestureType.Tap)
            {
                HorizontalStack hStack = FindChildContainingPoint(gesture.Position) as HorizontalStack;
                if (hStack != null)
                {
                    UIElement selectionInStack = hStack.FindChildContainingPoint(gesture.Position);
                    if (selectionInStack != null)
                    {
                        if (SelectedItem != null)
                        {
                            (SelectedItem as IUISelectable).IsHighlighted = false;
                        }

                        selectedRow = Children.IndexOf(hStack);
                        selectedRowIndex = hStack.Children.IndexOf(selectionInStack);

                        (SelectedItem as IUISelectable).IsHighlighted = true;
                        (SelectedItem as IUISelectable).Select();

                        // clear the pressed buttons
                        PixGameBase.InputManager.ClearPressed();

                        return true;
                    }
                }
            }

            return base.HandleGesture(gesture);

        }//End method HandleGesture

        public override void HandleInput(PixInputManager inputManager)
        {
            // Selection acts on the current item before any direction input in the same call moves
            // it.
            if (SelectedItem != null && inputManager.WasClicked("MenuSelect"))
            {
                (SelectedItem as IUISelectable).Select();

                // clear the pressed buttons
                inputManager.ClearPressed();
            }

            UIElement prev = SelectedItem;
            bool moved = false;

            // Left and right wrap from row to row and from the last row back to the first,
            // skipping empty rows and items that are not visible, and stop back at the start if
            // nothing else is visible.
            if (inputManager.WasPressed("MenuRight"))
            {
                // For example, with rows [A, B] and [C] and B selected, index 2 passes the end of
                // row 0, so the search moves to row 1, index 0, and stops on C. From C it wraps to
                // row 0 and A. An empty row gives a null SelectedItem, so the loop steps on past
                // it.
                do
                {
                    selectedRowIndex++;
                    if (selectedRowIndex >= SelectedRow.Children.Count)
                    {
                        selectedRow++;
                        if (selectedRow >= Children.Count) selectedRow = 0;

                        selectedRowIndex = 0;
                    }
                }
                while (SelectedItem != prev && (SelectedItem == null || !SelectedItem.Visible));

                moved = true;
            }
            else if (inputManager.WasPressed("MenuLeft"))
            {
                do
                {
                    // Stepping left past a row's start lands on the last item of the previous row,
                    // wrapping from the first row to the last.
                    selectedRowIndex--;
                    if (selectedRowIndex < 0)
                    {
                        selectedRow--;
                        if (selectedRow < 0) selectedRow = Children.Count - 1;

                        selectedRowIndex = SelectedRow.Children.Count - 1;
                    }
                }
                while (SelectedItem != prev && (SelectedItem == null || !SelectedItem.Visible));

                moved = true;
            }
            else if (inputManager.WasPressed("MenuDown"))
            {
                // Moves to the next row, wrapping to the first, and picks the child nearest to the
                // old item's center X at the new row's center Y, so the column stays about the
                // same.
                Vector2 startCenter = SelectedItem.ContentLayout.Center;
                selectedRow++;
                if (selectedRow >= Children.Count) selectedRow = 0;
                Vector2 endCenter = SelectedRow.ContentLayout.Center;

                UIElement closest = SelectedRow.FindClosestChild(new Vector2(startCenter.X, endCenter.Y));

                selectedRowIndex = SelectedRow.Children.IndexOf(closest);
                moved = true;
            }
            else if (inputManager.WasPressed("MenuUp"))
            {
                // Same as MenuDown, but toward the previous row, wrapping from the first row to
                // the last.
                Vector2 startCenter = SelectedItem.ContentLayout.Center;
                selectedRow--;
                if (selectedRow < 0)
                {
                    selectedRow = Children.Count - 1;
                }

                Vector2 endCenter = SelectedRow.ContentLayout.Center;

                UIElement closest = SelectedRow.FindClosestChild(new Vector2(startCenter.X, endCenter.Y));

                selectedRowIndex = SelectedRow.Children.IndexOf(closest);
                moved = true;
            }

            //if the user changed the selection, play a sound
            if (moved)
            {
                // Any direction press counts as a move, so the sound plays even when the search
                // came back to the same item. Because prev is unhighlighted first, that item still
                // ends up highlighted.
                PixGame.Instance.PlaySound("MenuMove");

                if (prev != null)
                {
                    (prev as IUISelectable).IsHighlighted = false;
                }
                (SelectedItem as IUISelectable).IsHighlighted = true;
            }

            base.HandleInput(inputManager);

        }//End method HandleInput

    }//End class MultiRowMenu
}//End namespace PixelEngine
