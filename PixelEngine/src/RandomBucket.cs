using System;
using System.Collections.Generic;

namespace PixelEngine
{
    /// <summary>
    /// Picks one of its items at random; an item of weight 2 comes up twice as often as one of
    /// weight 1.
    /// </summary>
    public class RandomBucket<T>
    {
        private List<T> items = new List<T>();
        private List<int> weights = new List<int>();
        private int totalWeight = 0;

        /// <summary>
        /// Returns the bucket itself so adds can be chained in a field initializer.
        /// </summary>
        public RandomBucket<T> Add(T item, int weight)
        {
            items.Add(item);
            weights.Add(weight);
            totalWeight += weight;

            return this;
        }//End method Add

        public T Choose()
        {
            int pick = PixGameBase.Random.Next(totalWeight);

            for (int i = 0; i < items.Count; i++)
            {
                if (pick < weights[i])
                {
                    return items[i];
                }

                pick -= weights[i];
            }

            // PixRandom.Next can return exactly totalWeight in a rare case; that is the last item.
            return items[items.Count - 1];
        }//End method Choose
    }//End class RandomBucket
}
