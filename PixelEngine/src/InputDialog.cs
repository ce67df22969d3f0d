/*
 * Builds a centred dialog framed by a nine-patch image, with a body element on top and a bottom
 * row holding one button per registered input, then polls those inputs each frame. The first input
 * found pressed plays a sound and may close the dialog. It then runs its action. Closing only
 * invokes CloseAction, so the owner decides what closing means.
 */
using PixelEngine;
using System;
using System.Collections.Generic;

namespace PixelEngine
{
    public class InputDialog : NinePatch
    {
        private HorizontalStack inputStack;
        private VerticalStack stack;
        private UIElement contents;
        private UIElementWrapper wrapper;

        public System.Action CloseAction { get; set; }

        public InputDialog(PixImage ninePatchImage) : this(ninePatchImage, null, null)
        {
        }

        public InputDialog(PixImage ninePatchImage, UIElement contents) : this(ninePatchImage, contents, null)
        {
        }

        /// <summary>
        /// Field initialisers run before any constructor body, so AddInput can append here from the
        /// constructor; HandleInput scans this list in insertion order.
        /// </summary>
        private List<DialogInput> inputs = new List<DialogInput>();
        public InputDialog(PixImage ninePatchImage, UIElement contents, params DialogInput[] inputs) : base(ninePatchImage)
        {
            this.contents = contents;

            this.HorizontalAlignment = EHorizontalAlignment.Center;
            this.VerticalAlignment = EVerticalAlignment.Center;

            this.stack = new VerticalStack();
            this.stack.HorizontalAlignment = EHorizontalAlignment.Stretch;
            this.stack.VerticalAlignment = EVerticalAlignment.Stretch;
            this.stack.HorizontalPadding = PixGame.PixelScale * 5;
            this.stack.VerticalPadding = PixGame.PixelScale * 5;
            this.Child = stack;

            this.wrapper = new UIElementWrapper();
            this.wrapper.HorizontalAlignment = EHorizontalAlignment.Stretch;
            this.wrapper.VerticalAlignment = EVerticalAlignment.Stretch;
            this.stack.Children.Add(this.wrapper);
            this.wrapper.Child = contents;
            // Empty element with only a fixed height, acting as a five-scaled-pixel gap between
            // the contents and the button row.
            this.stack.Children.Add(new UIElement() { Height = PixGame.PixelScale * 5 });

            this.inputStack = new HorizontalStack() { HorizontalAlignment = EHorizontalAlignment.Center, VerticalAlignment = EVerticalAlignment.Bottom };
            this.stack.Children.Add(this.inputStack);
            // The shorter constructors forward null here rather than an empty array, so this check
            // is required.
            if (inputs != null)
            {
                foreach (var input in inputs)
                {
                    this.AddInput(input);
                }
            }
        }

        public void SetContents(UIElement contents)
        {
            wrapper.Child = contents;
        }

        public void AddInput(DialogInput input)
        {
            inputs.Add(input);
            // Only a visible button is added to the row; the press itself is detected in
            // HandleInput by the input's button name, through the input manager.
            this.inputStack.Children.Add(new DialogButton(input.ButtonName, input.Text));
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            foreach (var item in inputs)
            {
                // WaitForRelease chooses whether the input fires on release or on click; earlier
                // inputs take priority because the loop stops at the first hit.
                bool pressed = item.WaitForRelease ? inputManager.WasReleased(item.ButtonName) : inputManager.WasClicked(item.ButtonName);

                if (pressed)
                {
                    PixGame.Instance.PlaySound("MenuSelect");

                    // Exit runs before the input's Action, so CloseAction is always invoked first
                    // when both apply.
                    if (item.CloseOnInput)
                        this.Exit();

                    if (item.Action != null)
                        item.Action();

                    inputManager.ClearPressed();

                    break; //Don't process any other key presses
                }
            }
        }

        protected virtual void Exit()
        {
            if (CloseAction != null)
            {
                CloseAction();
            }
        }
    }
}
