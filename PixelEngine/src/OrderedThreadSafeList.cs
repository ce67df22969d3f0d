using System;
using System.Linq;

namespace PixelEngine
{
    /// <summary>
    /// A sorted doubly linked list that is thread-safe
    /// </summary>
    public class OrderedThreadSafeList<T> : ThreadSafeList<T> where T : class, IComparable
    {
        /// <summary>
        /// Walks the list from the start and inserts the value before the first
        /// element that does not compare greater than it.
        /// </summary>
        public void AddSorted(T value)
        {
            lock (lockObject)
            {
                ThreadSafeListNode<T> newNode = nodePool.GetNode();
                newNode.Value = value;
                newNode.Next = null;

                ThreadSafeListNode<T> current = first;
                ThreadSafeListNode<T> previous = null;

                // Skips past every element that compares greater, so the list stays in descending
                // order. A new value goes ahead of existing equal values.
                while(current != null && current.Value.CompareTo(value) > 0)
                {
                    previous = current;
                    current = current.Next;
                }

                newNode.Next = current;
                newNode.Previous = previous;
                // If the node lands at the end it becomes last, and if it lands at the front it
                // becomes first. An empty list gets both.
                if (newNode.Next != null)
                {
                    newNode.Next.Previous = newNode;
                }
                else
                {
                    last = newNode;
                }

                if (newNode.Previous != null)
                {
                    newNode.Previous.Next = newNode;
                }
                else
                {
                    first = newNode;
                }
                currentCount++;
            }
        }
    }
}
