/**
 * ObjectPool - generic class to create self-managing object pools
 */

using System.Linq;

namespace PixelEngine
{
    /// <summary>
    /// A pool of reusable objects. Objects come back through Initialize on every ObtainObject, so
    /// any state left on them must be reset there.
    /// </summary>
    public class ObjectPool<T> where T: class, IInitializable, new()
    {
        private ThreadSafeList<T> pool = new ThreadSafeList<T>();

        public ObjectPool()
        {

        }//End constructor

        /// <summary>
        /// create a pool of the given size
        /// </summary>
        /// <param name="size">the initial size of the object pool</param>
        public ObjectPool(int size)
        {
            // Pre-fills the pool with size new objects; a size of 0 or less leaves it empty.
            for (int i = 0; i < size; i++)
            {
                pool.AddLast(new T());
            }

        }//End constructor

        //request to obtain an object from the pool
        public T ObtainObject()
        {
            T obj = null;

            //if any objects in pool
            if (pool.CurrentCount > 0)
            {
                obj = pool.First.Value;
                pool.RemoveFirst();
            }
            else //no objects in pool
            {
                obj = new T();
            }//end if..else

            //initialize object
            obj.Initialize();

            return obj;

        }//End method ObtainObject

        //release an object to put back in pool
        public void ReleaseObject(T obj)
        {
            // Nothing stops the same object from being released twice, which would let two callers
            // obtain it at once.
            pool.AddLast(obj);

        }//End method ReleaseObject

    }//End class ObjectPool

    public class PixObjectPool<T> : ObjectPool<T>, IPixObjectPool where T : PixObject, new()
    {
        //create a pool of the given size
        public PixObjectPool(int size) : base(size)
        {

        }//End constructor

        //request to obtain an object from the pool
        public PixObject ObtainPixObject()
        {
            return ObtainObject();

        }//End method ObtainPixObject

        //release a PixObject to put back in pool
        public void ReleasePixObject(PixObject obj)
        {
            // The cast gives null when obj is not a T, and that null would be stored in the pool
            // and later handed out.
            ReleaseObject(obj as T);

        }//End method ReleasePixObject

    }//End class PixObjectPool
}//End namespace PixelEngine
