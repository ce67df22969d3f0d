using System.Linq;
using System.Collections.Generic;
namespace PixelEngine
{
    /// <summary>
    /// Based on the Java Stack, unlike conventional implementations
    /// in .NET, this one exposes all the internals of the Stack class
    /// through the list it derives from.
    /// </summary>
    public class UnityStack<T> : List<T>
    {
        public void Push(T obj)
        {
            this.Add(obj);
        }

        public T Pop()
        {
            var element = this[Count - 1];
            RemoveAt(Count - 1);
            return element;
        }
    }
}
