/*
 * Hosts a UI tree inside a screen rectangle and routes input to it. UILayout is the
 * rectangle-plus-alpha value passed down the tree. Draw lays out the root first whenever
 * NeedLayoutUpdate is set, draws it, and then draws any dragged image on top. Touches go first to
 * an ongoing drag on that touch ID, then to an element that captured the ID, and otherwise to the
 * active input element. Push and pop calls swap the active element and restore the previous one. A
 * drag started by BeginDrag ends on release, when the active element's tree is asked for a drop
 * target.
 */
#region Using Statements

using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

using PixelEngine;

#endregion

namespace PixelEngine
{
    /// <summary>
    /// Offset is the top-left corner. Alpha is the multiplier handed down to children.
    /// </summary>
    public struct UILayout
    {
        public Vector2 Offset;
        public float Width;
        public float Height;
        public float Alpha;

        /// <summary>
        /// Example: offset (10,20) with size 100x50 gives centre (60,45).
        /// </summary>
        public Vector2 Center
        {
            get
            {
                return new Vector2(
                    Offset.X + Width / 2,
                    Offset.Y + Height / 2);
            }
        }

        public float Right
        {
            get
            {
                return Offset.X + Width;
            }
        }

        public float Bottom
        {
            get
            {
                return Offset.Y + Height;
            }
        }

        public UILayout(
            Vector2 offset,
            float width,
            float height) :
            this(offset, width, height, 1f)
        {
        }

        public UILayout(
            Vector2 offset,
            float width,
            float height,
            float alpha)
        {
            Offset = offset;
            Width = width;
            Height = height;
            Alpha = alpha;
        }

        /// <summary>
        /// All edges are inclusive. With offset (10,20) and size 100x50, the point (110,70) is
        /// inside.
        /// </summary>
        public bool ContainsPoint(Vector2 point)
        {
            return
                point.X >= Offset.X &&
                point.X <= Offset.X + Width &&
                point.Y >= Offset.Y &&
                point.Y <= Offset.Y + Height;
        }

        /// <summary>
        /// The rectangles are separated only if one lies strictly beyond another's edge. Shared
        /// edges count as intersecting: x ranges 0..10 and 10..20 intersect, because 0 + 10 &lt; 10
        /// is false.
        /// </summary>
        public bool Intersects(UILayout layout)
        {
            if (Offset.X + Width < layout.Offset.X)
                return false;
            else if (Offset.X > layout.Offset.X + layout.Width)
                return false;
            else if (Offset.Y + Height < layout.Offset.Y)
                return false;
            else if (Offset.Y > layout.Offset.Y + layout.Height)
                return false;
            else
                return true;
        }

        /// <summary>
        /// The test is inclusive, so a layout contains an identical layout.
        /// </summary>
        public bool Contains(UILayout layout)
        {
            return
                Offset.X <= layout.Offset.X &&
                Offset.X + Width >= layout.Offset.X + layout.Width &&
                Offset.Y <= layout.Offset.Y &&
                Offset.Y + Height >= layout.Offset.Y + layout.Height;
        }
    }

    public class PixUI
    {
        /// <summary>
        /// Both default images are generated once, when the type is initialised, and shared by
        /// every user.
        /// </summary>
        public static PixImage DefaultUnpressedNinePatch =
            PixImageGen.CreateRectangleImage(6, 6, PixColor.White, 2, PixColor.Black);
        public static PixImage DefaultPressedNinePatch =
            PixImageGen.CreateRectangleImage(6, 6, PixColor.White, 2, new PixColor(128, 128, 128));
        public const float BackgroundDepth = 0.6f;
        public const float MidgroundDepth = 0.5f;
        public const float ForegroundDepth = 0.4f;
        /// <summary>
        /// The dragged image is drawn at FrontDepth, the smallest of these constants.
        /// </summary>
        public const float FrontDepth = 0f;

        /// <summary>
        /// Maps a touch ID to the element that receives every event for that touch, bypassing the
        /// active element. A second capture of the same ID replaces the first.
        /// </summary>
        Dictionary<int, UIElement> touchCapture = new Dictionary<int, UIElement>();

        private UIElement rootUIElement;
        private UIElement activeInputUIElement;
        /// <summary>
        /// Holds the previously active elements. Null can be pushed if nothing was active.
        /// </summary>
        private Stack<UIElement> stackedActiveInputElements =
            new Stack<UIElement>();
        private float offsetX;
        private float offsetY;
        private float width;
        private float height;

        /// <summary>
        /// A non-null dragObject means a drag is in progress.
        /// </summary>
        private object dragObject = null;
        private UIElement dragInitiator = null;
        private PixImage dragImage = null;
        /// <summary>
        /// Despite the names, these hold the centre point of the dragged image in screen
        /// coordinates. They are updated to the touch position on each move.
        /// </summary>
        private float dragImageXOffset = 0;
        private float dragImageYOffset = 0;
        private int dragTouchID = 0;

        /// <summary>
        /// Set by the RootUIElement setter and by outside callers. Draw consumes the flag.
        /// </summary>
        private bool needLayoutUpdate = false;

        #region Properties

        /// <summary>
        /// Changing the offset or size does not set needLayoutUpdate, so the change applies at the
        /// next UpdateLayout.
        /// </summary>
        public float OffsetX
        {
            get { return offsetX; }
            set { offsetX = value; }
        }

        public float OffsetY
        {
            get { return offsetY; }
            set { offsetY = value; }
        }

        public float Width
        {
            get { return width; }
            set { width = value; }
        }

        public float Height
        {
            get { return height; }
            set { height = value; }
        }

        public UIElement RootUIElement
        {
            get { return rootUIElement; }
            set 
            { 
                rootUIElement = value;
                needLayoutUpdate = true;
            }
        }

        public UIElement ActiveInputUIElement
        {
            get { return activeInputUIElement; }
            set { activeInputUIElement = value; }
        }

        public bool NeedLayoutUpdate
        {
            get { return needLayoutUpdate; }
            set { needLayoutUpdate = value; }
        }

        #endregion Properties

        public PixUI(
            float offsetX,
            float offsetY,
            float width,
            float height)
        {
            this.offsetX = offsetX;
            this.offsetY = offsetY;
            this.width = width;
            this.height = height;
        }

        public void UpdateLayout()
        {
            // The root always receives the full UI rectangle at alpha 1.
            if (rootUIElement != null)
                rootUIElement.SetLayout(
                    new UILayout(
                        new Vector2(offsetX, offsetY),
                        width,
                        height));

            // The flag is cleared even when there is no root.
            needLayoutUpdate = false;
        }

        public void Update(float secondsElapsed)
        {
            if (activeInputUIElement != null)
            {
                // Only the active element polls the input manager, once per Update.
                activeInputUIElement.HandleInput(PixGameBase.InputManager);
            }
        }

        internal void CaptureTouch(int touchID, UIElement captureElement)
        {
            touchCapture[touchID] = captureElement;
        }

        /// <summary>
        /// The capture is removed whichever element is passed.
        /// </summary>
        internal void ReleaseTouch(int touchID, UIElement captureElement)
        {
            touchCapture.Remove(touchID);
        }

        public bool HandleTouch(PixTouch touch)
        {
            if (activeInputUIElement == null)
                return false;

            // A drag takes priority for its own touch ID only. Every event of that touch is
            // consumed and returns true, including states not handled below.
            if (dragObject != null && dragTouchID == touch.TouchID)
            {
                switch (touch.TouchState)
                {
                    case EPixTouchState.Moved:
                        dragImageXOffset = touch.Position.X;
                        dragImageYOffset = touch.Position.Y;

                        break;

                    // On success the target receives the object and the initiator is told the drag
                    // completed. Otherwise the initiator is told it was cancelled.
                    case EPixTouchState.Released:
                        //Check for a drop
                        UIElement dropTarget =
                            activeInputUIElement.AcceptsDrop(dragObject, touch.Position);

                        if (dropTarget != null)
                        {
                            dropTarget.HandleDrop(dragObject);
                            dragInitiator.HandleDragCompleted(dragObject);
                        }
                        else
                        {
                            dragInitiator.HandleDragCancelled(dragObject);
                        }

                        //Clear out drag info
                        dragObject = null;
                        // dragInitiator and dragTouchID keep their old values. A null dragObject
                        // alone ends the drag.
                        dragImage = null;

                        break;

                    case EPixTouchState.Invalid:
                        // An invalid touch cancels the drag.
                        dragInitiator.HandleDragCancelled(dragObject);
                        dragObject = null;
                        dragImage = null;

                        break;
                }

                return true;
            }
            else if (touchCapture.ContainsKey(touch.TouchID))
            {
                // Invalid is the only state that drops the capture here. After a release, the
                // capture stays until the element calls ReleaseTouch.
                bool results = touchCapture[touch.TouchID].HandleTouch(touch);

                if (touch.TouchState == EPixTouchState.Invalid)
                {
                    touchCapture.Remove(touch.TouchID);
                }

                return results;
            }
            else
                return activeInputUIElement.HandleTouch(touch);
        }

        public bool HandleGesture(PixGesture gesture)
        {
            if (activeInputUIElement == null)
                return false;

            // Capturing elements see the gesture first, in dictionary order, and the first that
            // handles it wins. An element that captured several IDs can be asked more than once.
            foreach (UIElement element in touchCapture.Values)
            {
                if (element.HandleGesture(gesture))
                {
                    return true;
                }
            }

            return activeInputUIElement.HandleGesture(gesture);
        }

        /// <summary>
        /// Starting a drag overwrites any drag in progress without notifying its initiator. offsetX
        /// and offsetY are the initial centre of the dragged image.
        /// </summary>
        public void BeginDrag(
            UIElement initiator,
            int touchID,
            object obj,
            PixImage image,
            float offsetX,
            float offsetY)
        {
            dragInitiator = initiator;
            dragTouchID = touchID;
            dragObject = obj;
            dragImage = image;
            dragImageXOffset = offsetX;
            dragImageYOffset = offsetY;
        }

        public void Draw()
        {
            // Deferring layout to Draw means several changes in one frame cost a single layout
            // pass.
            if (needLayoutUpdate)
            {
                UpdateLayout();
            }

            if (rootUIElement != null)
                rootUIElement.Draw();

            // The image is centred on the stored point. A 32x32 image at (100,200) is drawn at
            // (84,184).
            if (dragImage != null)
            {
                PixGame.Instance.Scene.DrawImageAbsolute(
                    dragImage,
                    dragImageXOffset - dragImage.Width / 2,
                    dragImageYOffset - dragImage.Height / 2,
                    FrontDepth,
                    PixColor.White);
            }
        }

        /// <summary>
        /// Saves the current active element, possibly null, so PopActiveInputElement can restore
        /// it.
        /// </summary>
        public void PushActiveInputElement(UIElement element)
        {
            stackedActiveInputElements.Push(activeInputUIElement);
            activeInputUIElement = element;
        }

        public UIElement PopActiveInputElement()
        {
            // Throws InvalidOperationException if nothing was pushed.
            activeInputUIElement = stackedActiveInputElements.Pop();
            return activeInputUIElement;
        }
    }
}
