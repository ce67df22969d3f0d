/*
 * Holds an ordered list of child elements and passes drawing, touches, gestures, input and drops
 * down to them. Touches and gestures go to the visible children whose content layout contains the
 * point, in list order, and stop at the first child that handles them. Subclasses such as
 * VerticalStack read the protected children list directly to measure and place the children.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
namespace PixelEngine
{
    /// <summary>
    /// A ui element that contains multiple ui elements.
    /// </summary>
    public class ListUIElement : UIElement
    {
        /// <summary>
        /// Gets or sets the children.
        /// </summary>
        public List<UIElement> Children
        {
            get
            {
                return children;
            }
            // Replaces the list reference itself; every method here enumerates it, so it must not
            // be null.
            set
            {
                children = value;
            }
        }
        protected override void DrawContents()
        {
            // A hidden container draws none of its children. Otherwise the children draw in list
            // order, and each child still checks its own visibility.
            if (!this.Visible)
                return;
            foreach (UIElement ui in children)
            {
                ui.Draw();
            }
        }

        public override bool HandleGesture(PixGesture gesture)
        {
            // The base gets the first chance. Where children overlap, the one earlier in the list
            // gets the next chance.
            if (base.HandleGesture(gesture))
                return true;
            foreach(UIElement ui in children)
            {
                if (ui.Visible && ui.ContentLayout.ContainsPoint(gesture.Position))
                {
                    if (ui.HandleGesture(gesture))
                        return true;
                }
            }
            return false;
        }

        public override bool HandleTouch(PixTouch touch)
        {
            if (base.HandleTouch(touch))
                return true;
            foreach (UIElement ui in children)
            {
                if (ui.Visible && ui.ContentLayout.ContainsPoint(touch.Position))
                {
                    if (ui.HandleTouch(touch))
                        return true;
                }
            }
            return false;
        }

        public override void HandleInput(PixInputManager inputManager)
        {
            // List enumeration throws InvalidOperationException if the list changes during the
            // loop, for example when a child's input handler adds or removes a sibling. The catch
            // ends the loop, so the remaining children get no input this call.
            try
            {
                foreach (UIElement ui in children)
                {
                    if (ui.Visible)
                    {
                        ui.HandleInput(inputManager);
                    }
                }
            }
            catch (System.InvalidOperationException)
            {
                //ignore
            }
        }

        public override UIElement AcceptsDrop(object dropObject, Vector2 dropPosition)
        {
            // The container never accepts a drop itself. It asks only the first visible child
            // under the point and returns null if there is none.
            UIElement child = FindChildContainingPoint(dropPosition);
            if(child != null)
            {
                return child.AcceptsDrop(dropObject, dropPosition);
            }
            return null;
        }

        public UIElement FindChildContainingPoint(Vector2 point)
        {
            foreach (UIElement child in children)
            {
                if (child.Visible && child.ContentLayout.ContainsPoint(point))
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Measures to each visible child's layout center. Because the comparison is strict, a tie
        /// keeps the earlier child. For example, from (0,0), centers at (3,4) and (6,8) are 5 and
        /// 10 away, so the first child wins. Returns null when no child is visible.
        /// </summary>
        public UIElement FindClosestChild(Vector2 point)
        {
            float closest = float.MaxValue;
            UIElement closestChild = null;
            float dist;
            foreach (UIElement child in children)
            {
                if (!child.Visible)
                    continue;
                dist = Vector2.Distance(point, child.ContentLayout.Center);
                if (dist < closest)
                {
                    closest = dist;
                    closestChild = child;
                }
            }
            return closestChild;
        }

        protected List<UIElement> children = new List<UIElement>();
    }
}
