using System;
using System.Collections.Generic;

namespace PixelEngine
{
    public class RandomBucket<T>
    {
        public RandomBucket<T> Add(T item, int weight) { throw new NotImplementedException(); }
        public T Choose() { throw new NotImplementedException(); }
    }//End class RandomBucket
}
