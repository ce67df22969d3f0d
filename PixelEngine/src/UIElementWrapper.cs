namespace PixelEngine
{
    /// <summary>
    /// Holds one child inside a margin; the four wrap sizes are reserved around it on every side.
    /// </summary>
    public class UIElementWrapper : UIElement
    {
        private UIElement child;
        public virtual UIElement Child
        {
            get { return child; }
            set { child = value; }
        }

        protected float leftWrapWidth = 0;
        protected float rightWrapWidth = 0;
        protected float topWrapHeight = 0;
        protected float bottomWrapHeight = 0;

        /// <summary>
        /// Reported size = child size plus margins; with no child only the margins, e.g. 10 + 10
        /// wide.
        /// </summary>
        protected override void GetContentSize(out float width, out float height)
        {
            width = 0;
            height = 0;

            //First, measure our wrapped item to determine size
            if (child != null)
            {
                child.GetSize(out width, out height);
            }

            width = width + (leftWrapWidth + rightWrapWidth);
            height = height + (topWrapHeight + bottomWrapHeight);
        }

        //This function is called to layout the contentLayout after the layout parameter is set
        //The inheriting class can override this function and add additional processing, as well as set required sizes that will propagate to ModifyLayout
        public override void UpdateContentLayout()
        {
            // A hidden child is not laid out; it gets the content area minus the margins and the
            // product of the inherited alpha and this element's Alpha.
            if (child != null && child.Visible)
            {
                child.SetLayout(new UILayout(new Microsoft.Xna.Framework.Vector2(
                    ContentLayout.Offset.X + leftWrapWidth, ContentLayout.Offset.Y + topWrapHeight),
                    ContentLayout.Width - (leftWrapWidth + rightWrapWidth), ContentLayout.Height - (topWrapHeight + bottomWrapHeight), this.ContentLayout.Alpha * this.alpha));
            }
        }

        //Draw the children that we are wrapping
        protected override void DrawContents()
        {
            if (!Visible)
                return;

            if (child != null)
                child.Draw();
        }

        //Handle touches for all children
        public override bool HandleTouch(PixTouch touch)
        {
            //First: handle input for children
            if (child != null && child.Visible)
            {
                if (child.HandleTouch(touch))
                {
                    return true;
                }
            }

            return base.HandleTouch(touch);
        }

        public override bool HandleGesture(PixGesture gesture)
        {
            //First: handle input for children
            if (child != null && child.Visible)
            {
                if (child.HandleGesture(gesture))
                {
                    return true;
                }
            }

            return base.HandleGesture(gesture);
        }

        //Handle input for all children
        public override void HandleInput(PixInputManager inputManager)
        {
            //First: handle input for children
            if (child != null && child.Visible)
                child.HandleInput(inputManager);
        }

        /// <summary>
        /// Drops are passed straight to a visible child; the wrapper itself never accepts one.
        /// </summary>
        public override UIElement AcceptsDrop(object dropObject, Microsoft.Xna.Framework.Vector2 dropPosition)
        {
            if (child != null && child.Visible)
            {
                return child.AcceptsDrop(dropObject, dropPosition);
            }

            return null;
        }
    }
}
