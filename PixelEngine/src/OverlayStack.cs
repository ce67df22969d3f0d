/*
 * Keeps a stack of elements and shows only the top one as the wrapper's single child. Pushing
 * shows the new element. Popping shows the element below, or nothing once the stack is empty.
 * Clear empties both the stack and the child. Popping an empty stack throws
 * InvalidOperationException from Stack.
 */
#region Using Statements

using System.Collections.Generic;
using Microsoft.Xna.Framework;

#endregion

namespace PixelEngine
{
    public class OverlayStack : UIElementWrapper
    {
        private Stack<UIElement> elementStack = new Stack<UIElement>();

        public OverlayStack()
        {
        }

        public void PushElement(UIElement element)
        {
            elementStack.Push(element);

            Child = element;
        }

        public UIElement PopElement()
        {
            UIElement element = elementStack.Pop();

            if (elementStack.Count > 0)
            {
                Child = elementStack.Peek();
            }
            else
            {
                Child = null;
            }

            return element;
        }

        public void Clear()
        {
            elementStack.Clear();

            Child = null;
        }
    }
}
