/*
 * A two-row vertical dialog: a stretching wrapper holds the contents, and a centered row along the
 * bottom holds one DialogButton per DialogInput. HandleInput asks the input manager whether each
 * input's button name was clicked, then runs that input's close and action steps. Closing is left
 * to whatever CloseAction the owner sets.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// A simple dialog containing some elements and some 
    /// input buttons to select from.
    /// </summary>
    public class SimpleInputDialog : VerticalStack
    {
        private HorizontalStack inputStack;
        private UIElementWrapper wrapper;
        private List<DialogInput> inputs = new List<DialogInput>();
        public Action CloseAction { get; set; }

        public SimpleInputDialog()
            : base()
        {
            this.HorizontalAlignment = EHorizontalAlignment.Stretch;
            this.VerticalAlignment = EVerticalAlignment.Stretch;

            // Added first, so the contents sit above the buttons. Stretch lets VerticalStack give
            // it the leftover height.
            wrapper = new UIElementWrapper();
            wrapper.HorizontalAlignment = EHorizontalAlignment.Stretch;
            wrapper.VerticalAlignment = EVerticalAlignment.Stretch;
            Children.Add(wrapper);

            // Not Stretch-aligned, so the button row gets only its own height.
            inputStack = new HorizontalStack()
            {
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Bottom
            };
            Children.Add(inputStack);
        }

        public SimpleInputDialog(UIElement contents, params DialogInput[] inputs)
            : this()
        {
            wrapper.Child = contents;
            // A caller can pass null explicitly for a params array, so null is skipped.
            if (inputs != null)
            {
                foreach (DialogInput input in inputs)
                {
                    AddInput(input);
                }
            }
        }

        public void SetContents(UIElement contents)
        {
            wrapper.Child = contents;
        }

        /// <summary>
        /// The inputs list and the button row grow together. The button's name is the key that
        /// HandleInput polls, so with duplicate names the earlier input wins.
        /// </summary>
        public void AddInput(DialogInput input)
        {
            inputs.Add(input);
            inputStack.Children.Add(new DialogButton(input.ButtonName, input.Text));
        }

        /// <summary>
        /// Does not call the base, so children get no HandleInput through this dialog. At most one
        /// input is handled per call because of the break.
        /// </summary>
        public override void HandleInput(PixInputManager inputManager)
        {
            foreach (DialogInput input in inputs)
            {
                if (inputManager.WasClicked(input.ButtonName))
                {
                    PixGame.Instance.PlaySound("MenuSelect");
                    // Exit runs before the input's action, so CloseAction fires first.
                    // ClearPressed then keeps the same press from being seen again by later
                    // checks.
                    if (input.CloseOnInput)
                        Exit();
                    if (input.Action != null)
                        input.Action();
                    inputManager.ClearPressed();
                    break;
                }
            }
        }

        /// <summary>
        /// Does nothing when no CloseAction is set.
        /// </summary>
        protected virtual void Exit()
        {
            if (CloseAction != null)
            {
                CloseAction();
            }
        }
    }
}
