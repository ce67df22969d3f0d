using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using System;

namespace PixelEngine
{
    //An element that can be displayed on screen in the user interface
    //It aligns itself, draws itself, and handles input
    //It is through elements that we display windows and other UI stuff
    public class UIElement
    {
        /// <summary>
        /// Defaults: top-left aligned, no fixed size, no padding.
        /// </summary>
        protected EHorizontalAlignment horizontalAlignment = EHorizontalAlignment.Left;
        public EHorizontalAlignment HorizontalAlignment
        {
            get { return horizontalAlignment; }
            set { horizontalAlignment = value; }
        }

        protected EVerticalAlignment verticalAlignment = EVerticalAlignment.Top;
        public EVerticalAlignment VerticalAlignment
        {
            get { return verticalAlignment; }
            set { verticalAlignment = value; }
        }

        protected bool visible = true;
        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible != value)
                {
                    visible = value;
                    VisibilityChanged();
                }
            }
        }

        /// <summary>
        /// Width or height of 0 means "size to content, else fill the parent" in DoLayout.
        /// </summary>
        protected bool greedy = false;
        public bool Greedy
        {
            get { return greedy; }
            set { greedy = value; }
        }

        protected float width = 0;
        public float Width
        {
            get { return width; }
            set { width = value; }
        }

        protected float height = 0;
        public float Height
        {
            get { return height; }
            set { height = value; }
        }

        protected float horizontalPadding;
        public float HorizontalPadding
        {
            get { return horizontalPadding; }
            set { horizontalPadding = value; }
        }

        protected float verticalPadding;
        public float VerticalPadding
        {
            get { return verticalPadding; }
            set { verticalPadding = value; }
        }

        public System.Action<UIElement> ClickAction { get; set; }

        protected float alpha = 1f;
        public virtual float Alpha
        {
            get { return alpha; }
            set { alpha = value; }
        }

        protected PixColor backgroundColor = PixColor.Transparent;
        public PixColor BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        /// <summary>
        /// Static counter shared by all elements; each new element takes the next ID, which Draw
        /// also passes as the background depth.
        /// </summary>
        protected static int CurrentID = 2; //0 and 1 are reserved
        protected int ID;

        //The layout of this element, as calculated by its parent
        private UILayout layout = new UILayout(Vector2.Zero, 0f, 0f, 1f);
        public UILayout Layout
        {
            get { return layout; }
        }
        //The content layout of the element, as calculated by this element's HandleLayout function
        protected UILayout contentLayout = new UILayout(Vector2.Zero, 0f, 0f, 1f);
        public UILayout ContentLayout
        {
            get { return contentLayout; }
        }

        protected object tag;
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public UIElement()
        {
            // Not thread-safe; IDs simply increase and are never reused.
            ID = CurrentID++;
        }

        //Gets called when the visibility of this element changes
        public virtual void VisibilityChanged()
        {
        }

        //set the layout of this element, thus effectively rendering the element into position
        public void SetLayout(UILayout layout)
        {
            this.layout = layout;
            // When size depends on content, a second pass lets children sized in the first pass
            // report their size back up.
            if (DoLayout()) //This can return true if the width and height are set to zero, which means they need to be automatically calculated, so the we do the layout twice, so the content size can propagate up the tree
                DoLayout();
        }

        private bool DoLayout()
        {
            // Hidden elements keep their old contentLayout and their children are not laid out.
            if (!visible) return false;

            contentLayout.Alpha = layout.Alpha;

            // Start from the content's measured size; a fixed width or height then overrides it,
            // and a still-zero value falls back to the parent's space.
            GetContentSize(out contentLayout.Width, out contentLayout.Height);
            // Decided before the fallbacks so an auto-sized element always gets the second pass.
            bool needsReLayout = width == 0 || height == 0;

            //If necessary, we override the size with our forced width and height
            if (width != 0)
                contentLayout.Width = width - horizontalPadding * 2;
            if (height != 0)
                contentLayout.Height = height - verticalPadding * 2;

            if (contentLayout.Width == 0)
            {
                contentLayout.Width = layout.Width - horizontalPadding * 2;
            }

            if (contentLayout.Height == 0)
            {
                contentLayout.Height = layout.Height - verticalPadding * 2;
            }

            switch (horizontalAlignment)
            {
                case EHorizontalAlignment.Left:
                    contentLayout.Offset.X = layout.Offset.X + horizontalPadding;
                    break;
                case EHorizontalAlignment.Right:
                    contentLayout.Offset.X = layout.Offset.X + layout.Width - horizontalPadding - contentLayout.Width; //offset by right of controller panel
                    break;
                case EHorizontalAlignment.Center:
                    // The padding terms cancel, so Center ignores padding: parent 200 wide,
                    // content 50, offset 0 gives 75.
                    contentLayout.Offset.X = layout.Offset.X + horizontalPadding + layout.Width / 2f - contentLayout.Width / 2f - horizontalPadding; //offset by center of controller panel
                    break;
                case EHorizontalAlignment.Stretch:
                    contentLayout.Offset.X = layout.Offset.X + horizontalPadding;
                    contentLayout.Width = layout.Width - horizontalPadding * 2;
                    break;
                case EHorizontalAlignment.Absolute:
                    contentLayout.Offset.X = layout.Offset.X + horizontalPadding;
                    // Unlike Stretch, padding is removed only once, from the left side.
                    contentLayout.Width = layout.Width - horizontalPadding;
                    break;
            }

            switch (verticalAlignment)
            {
                case EVerticalAlignment.Top:
                    contentLayout.Offset.Y = layout.Offset.Y + verticalPadding;
                    break;
                case EVerticalAlignment.Bottom:
                    contentLayout.Offset.Y = layout.Offset.Y + layout.Height - verticalPadding - contentLayout.Height;
                    break;
                case EVerticalAlignment.Center:
                    contentLayout.Offset.Y = layout.Offset.Y + verticalPadding + layout.Height / 2f - contentLayout.Height / 2f - verticalPadding; //offset by center of controller panel
                    break;
                case EVerticalAlignment.Stretch:
                    contentLayout.Offset.Y = layout.Offset.Y + verticalPadding;
                    contentLayout.Height = layout.Height - verticalPadding * 2;
                    break;
                case EVerticalAlignment.Absolute:
                    contentLayout.Offset.Y = layout.Offset.Y + verticalPadding;
                    contentLayout.Height = layout.Height - verticalPadding;
                    break;
            }

            UpdateContentLayout();

            return needsReLayout;
        }

        public void Draw()
        {
            if (!visible) return;

            // The background covers the content plus padding on every side, faded by both the
            // parent's alpha and this element's Alpha.
            if (backgroundColor.A > 0) //If background color is not completely transparent
            {
                Vector2 backgroundOffset = contentLayout.Offset - new Vector2(horizontalPadding, verticalPadding);
                Rectangle backgroundQuad = new Rectangle(
                    0, 0,
                    (int)(contentLayout.Width + horizontalPadding * 2), (int)(contentLayout.Height + verticalPadding * 2));
                PixGame.Instance.Scene.DrawImageAbsolute(PixGame.Instance.SingleWhitePixelImage,
                    backgroundOffset.X, backgroundOffset.Y, ID, ref backgroundQuad, new PixColor(backgroundColor.R, backgroundColor.G, backgroundColor.B, (byte)(backgroundColor.A * ContentLayout.Alpha * Alpha)));
            }

            DrawContents();
        }

        /// <summary>
        /// Size as the parent should see it: a fixed size wins, else content size plus padding on
        /// both sides.
        /// </summary>
        public void GetSize(out float width, out float height)
        {
            GetContentSize(out width, out height);

            if (this.width != 0) //We have a width
                width = this.width;
            else
                width = width + horizontalPadding * 2;

            if (this.height != 0) //We have a height
                height = this.height;
            else
                height = height + verticalPadding * 2;
        }

        #region Virtual Functions

        //This function is called to layout the contentLayout after the layout parameter is set
        //The inheriting class can override this function and add additional processing, as well as set required sizes that will propagate to ModifyLayout
        public virtual void UpdateContentLayout()
        {

        }

        protected virtual void GetContentSize(out float width, out float height)
        {
            width = 0;
            height = 0;
        }

        //Draw this user interface element
        protected virtual void DrawContents()
        {
        }

        //Handle input for this element
        public virtual void HandleInput(PixInputManager inputManager)
        {
        }

        /// <summary>
        /// A tap counts as handled only when ClickAction is set, so taps on plain elements pass on
        /// to others.
        /// </summary>
        public virtual bool HandleGesture(PixGesture gesture)
        {
            switch (gesture.GestureType)
            {
                case EPixGestureType.Tap:
                    if (ClickAction != null)
                    {
                        ClickAction.Invoke(this);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
            }

            return false;
        }

        /// <summary>
        /// Claims any touch when ClickAction is set, without checking where the touch is.
        /// </summary>
        public virtual bool HandleTouch(PixTouch touch)
        {
            if (ClickAction != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Keeps the touch ID so ReleaseTouch releases the same touch that was captured.
        /// </summary>
        private int capturedTouchID;

        protected void CaptureTouch(int touchID)
        {
            capturedTouchID = touchID;
            PixGame.Instance.UserInterface.CaptureTouch(touchID, this);
        }

        protected void ReleaseTouch()
        {
            PixGame.Instance.UserInterface.ReleaseTouch(capturedTouchID, this);
        }

        protected void BeginDrag(int touchID, object obj, PixImage image, float imageXOffset, float imageYOffset)
        {
            PixGame.Instance.UserInterface.BeginDrag(this, touchID, obj, image, imageXOffset, imageYOffset);
        }

        public virtual UIElement AcceptsDrop(object dropObject, Vector2 dropPosition)
        {
            return null;
        }

        public virtual void HandleDrop(object dropObject)
        {
        }

        public virtual void HandleDragCompleted(object dropObject)
        {
        }

        public virtual void HandleDragCancelled(object dropObject)
        {
        }
    }
}
