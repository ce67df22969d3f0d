using System;
using System.Collections.Generic;
using System.Linq;

namespace PixelEngine
{
    /// <summary>
    /// Used for enumerating a ThreadSafeList
    /// Gets around the issue of deleted elements by iterating over the list
    /// instead
    /// </summary>
    public struct ThreadSafeListEnumerator<T> : IEnumerator<T> where T : class
    {
        private ThreadSafeList<T> list;
        private ThreadSafeListNode<T> current;
        private bool started;

        public ThreadSafeListEnumerator(ThreadSafeList<T> list)
        {
            this.list = list;
            current = null;
            started = false;
        }

        public T Current
        {
            // Reading Current before MoveNext, or after it returns false, throws because current
            // is null.
            get { return current.Value; }
        }

        public void Dispose()
        { }

        object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }

        /// <summary>
        /// This walks the Next links with no lock. A node removed during enumeration may already be
        /// back in the pool and reused.
        /// </summary>
        public bool MoveNext()
        {
            // Start of the list
            if (!started)
            {
                current = this.list.First;
                started = true;
            }

            // Already at the end of the list
            else if (this.current == null)
                return false;
                
            // Move to the next node
            else
            {
                current = this.current.Next;
            }

            // Return whether there is data in the currentNode
            return (this.current != null);
        }

        public void Reset()
        {
            this.current = null;
            started = false;
        }
    }

    /// <summary>
    /// Node of the doubly linked list
    /// </summary>
    public class ThreadSafeListNode<T>
    {
        public ThreadSafeListNode<T> Previous;
        public ThreadSafeListNode<T> Next;
        public T Value;
    }

    /// <summary>
    /// Each list has a node pool so we don't have 
    /// to do a lot of GC
    /// </summary>
    public class ThreadSafeListNodePool<T>
    {
        /// <summary>
        /// Nodes are handed out and taken back with no lock of their own. Only ThreadSafeList's
        /// lock guards them.
        /// </summary>
        private Stack<ThreadSafeListNode<T>> pool = new Stack<ThreadSafeListNode<T>>();

        /// <summary>
        /// Create default sized pool
        /// </summary>
        public ThreadSafeListNodePool() : this(128)
        { }

        /// <summary>
        /// Create specified sized pool
        /// </summary>
        public ThreadSafeListNodePool(int size)
        {
            for (int x = 0; x < size; x++)
            {
                pool.Push(new ThreadSafeListNode<T>());
            }
        }

        /// <summary>
        /// Retrieve a node from the pool
        /// </summary>
        public ThreadSafeListNode<T> GetNode()
        {
            ThreadSafeListNode<T> node = null;
            if (pool.Count > 0)
            {
                node = pool.Pop();
            }
            else
            {
                // When the pool is empty, a new node is made, so GetNode never fails.
                node = new ThreadSafeListNode<T>();
            }

            return node;
        }

        /// <summary>
        /// Release an object into the pool
        /// </summary>
        public void ReleaseObject(ThreadSafeListNode<T> node)
        {
            this.pool.Push(node);
        }
    }

    /// <summary>
    /// Doubly linked list that is thread-safe and works well
    /// in the first add -> foreach -> clear pattern we have found
    /// throughout the engine
    /// </summary>
    public class ThreadSafeList<T> where T : class
    {
        protected ThreadSafeListNode<T> first = null;
        protected ThreadSafeListNode<T> last = null;
        protected int currentCount;
        protected object lockObject = new object();
        protected ThreadSafeListNodePool<T> nodePool;

        public ThreadSafeListNode<T> First
        {
            get { return this.first; }
        }

        public ThreadSafeListNode<T> Last
        {
            get { return this.last; }
        }

        public int CurrentCount
        {
            get { return currentCount; }
        }

        public ThreadSafeList()
        {
            nodePool = new ThreadSafeListNodePool<T>();
        }

        public ThreadSafeList(int capacity)
        {
            nodePool = new ThreadSafeListNodePool<T>(capacity);
        }

        /// <summary>
        /// The node comes from the pool, so any field taken from an earlier use must be reset here.
        /// </summary>
        public void AddLast(T value)
        {
            lock (lockObject)
            {
                ThreadSafeListNode<T> node = nodePool.GetNode();
                node.Value = value;
                node.Next = null;

                if (last != null)
                {
                    last.Next = node;
                    node.Previous = last;
                    last = node;
                }
                else
                {
                    first = last = node;
                    node.Previous = null;
                }
                currentCount++;
            }
        }

        public void AddFirst(T value)
        {
            lock (lockObject)
            {
                ThreadSafeListNode<T> node = nodePool.GetNode();
                node.Value = value;
                node.Previous = null;

                if (first != null)
                {
                    first.Previous = node;
                    node.Next = first;
                    first = node;
                }
                else
                {
                    first = last = node;
                    node.Next = null;
                }
                currentCount++;
            }
        }

        public void Remove(T value)
        {
            lock (lockObject)
            {
                // Finds only the first node whose value matches by reference, and does nothing if
                // there is none.
                ThreadSafeListNode<T> node = FindByValue(value);

                if (node == null) return;

                if (node == first)
                {
                    first = node.Next;
                }
                else
                {
                    node.Previous.Next = node.Next;
                }

                if (node == last)
                {
                    last = node.Previous;
                }
                else
                {
                    node.Next.Previous = node.Previous;
                }
                // The released node keeps its Value and links until it is handed out again.
                nodePool.ReleaseObject(node);
                currentCount--;
            }
        }

        /// <summary>
        /// Remove the first element in the list
        /// </summary>
        public void RemoveFirst()
        {
            lock (lockObject)
            {
                // The count is checked under the lock, so two callers cannot both take one node.
                if (currentCount == 0) return;

                nodePool.ReleaseObject(first);
                if (last == first)
                {
                    last = first = null;
                }
                else
                {
                    first = first.Next;
                    first.Previous = null;
                }

                currentCount--;
            }
        }

        /// <summary>
        /// Remove the last element in the list
        /// </summary>
        public void RemoveLast()
        {
            lock (lockObject)
            {
                if (currentCount == 0) return;
                nodePool.ReleaseObject(last);
                if (last == first)
                {
                    last = first = null;
                }
                else
                {
                    last = last.Previous;
                    last.Next = null;
                }

                currentCount--;
            }
        }

        /// <summary>
        /// Check if the node list contains the specified node
        /// </summary>
        public bool Contains(T value)
        {
            lock (lockObject)
            {
                return (FindByValue(value) != null);
            }
        }

        /// <summary>
        /// Remove all elements
        /// </summary>
        public void Clear()
        {
            lock (lockObject)
            {
                ThreadSafeListNode<T> node;
                // Reads node.Next after releasing the node. This works because ReleaseObject does
                // not clear the links.
                for (node = this.first; node != null; node = node.Next)
                {
                    nodePool.ReleaseObject(node);
                }
                first = last = null;
                currentCount = 0;
            }
        }

        /// <summary>
        /// Find the node with the following specified value
        /// </summary>
        private ThreadSafeListNode<T> FindByValue(T value)
        {
            // FindByValue takes no lock; its callers hold it.
            for (ThreadSafeListNode<T> node = this.first; node != null; node = node.Next)
            {
                if (node.Value == value) return node;
            }

            return null;
        }

        /// <summary>
        /// Returns a struct enumerator so foreach does not allocate.
        /// </summary>
        public ThreadSafeListEnumerator<T> GetEnumerator()
        {
            return new ThreadSafeListEnumerator<T>(this);
        }
    }
}
