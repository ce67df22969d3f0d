/*
 * Wraps whatever child is assigned in a NinePatch border and swaps that border's image between the
 * unpressed and pressed images as the inherited touch state changes. The Child setter builds the
 * wrapper, so reading Child returns the NinePatch rather than the element that was assigned.
 * TouchButton's DrawContents calls PressedChanged whenever Pressed differs from the previous
 * frame, and that call picks the image.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// Touch button that is wrapped in a ninepatch image. Simply set the child
    /// to be a UIElement (such as a Label) instead of a PixImage.
    /// </summary>
    public class BorderedTouchButton : TouchButton
    {

        private PixImage unpressedNinePatch;
        public PixImage UnpressedNinePatch
        {
            get
            {
                return unpressedNinePatch;
            }
            set
            {
                unpressedNinePatch = value;
                // Reapplies at once so the current border shows the new image without waiting for
                // the next press change.
                UpdateNinePatch();
            }
        }

        private PixImage pressedNinePatch;
        public PixImage PressedNinePatch
        {
            get
            {
                return pressedNinePatch;
            }
            set
            {
                pressedNinePatch = value;
                UpdateNinePatch();
            }
        }

        /// <summary>
        /// Setting replaces the whole NinePatch, so code elsewhere in this class can cast Child to
        /// NinePatch.
        /// </summary>
        public override UIElement Child
        {
            get
            {
                return base.Child;
            }
            set
            {
                // Null clears the child with no border; otherwise a new border starts with the
                // unpressed image.
                if (value == null)
                    base.Child = null;
                else
                    base.Child = new NinePatch(unpressedNinePatch)
                    {
                        HorizontalAlignment = EHorizontalAlignment.Stretch,
                        VerticalAlignment = EVerticalAlignment.Stretch,
                        Child = value
                    };
            }
        }

        public BorderedTouchButton(string name)
            : this(name, null)
        {
            //nothing
        }
        
        public BorderedTouchButton(string name, UIElement child)
            : base(name)
        {
            // The fields are filled before Child is set below, because the Child setter reads
            // unpressedNinePatch when it builds the border.
            pressedNinePatch = PixUI.DefaultPressedNinePatch;
            unpressedNinePatch = PixUI.DefaultUnpressedNinePatch;
            this.Child = child;
        }

        protected virtual void UpdateNinePatch()
        {
            PressedChanged();
            if (Child != null)
                (Child as NinePatch).UpdateImage();
        }

        protected override void PressedChanged()
        {
            // The pressed image shows only while Pressed and gotInitialPress are both true, so a
            // finger that slides onto the button without starting there keeps the unpressed look.
            if (Child != null)
            {
                (Child as NinePatch).Image = Pressed && gotInitialPress ? 
                    this.PressedNinePatch : this.UnpressedNinePatch;
            }
        }
    }
}
