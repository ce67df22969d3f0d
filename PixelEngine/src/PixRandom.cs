using System;
using Microsoft.Xna.Framework;
namespace PixelEngine
{
    /// <summary>
    /// Simple random number generator
    /// </summary>
    public class PixRandom
    {
        /// <summary>
        /// Lehmer-style state; a seed of 0 stays 0 forever, so every Next() then returns 0.
        /// </summary>
        private uint seed;

        /// <summary>
        /// Construct a PixRandom object, randomizing the seed based on system time
        /// </summary>
        public PixRandom()
        {
            RandomizeSeed();
        }
        /// <summary>
        /// Construct a PixRandom object, with a pre-determined seed
        /// </summary>
        /// <param name="seed">The seed to use.</param>
        public PixRandom(uint seed)
        {
            SetSeed(seed);
        }

        /// <summary>
        /// Set the seed based on system time
        /// </summary>
        public void RandomizeSeed()
        {
            // Ticks modulo 4294967295 keeps the result inside uint range before the cast.
            seed = (uint) (DateTime.Now.Ticks % UInt32.MaxValue);
        }

        /// <summary>
        /// Set the seed to a predetermined value
        /// </summary>
        /// <param name="newSeed">The new seed value</param>
        public void SetSeed(uint newSeed)
        {
            seed = newSeed;
        }

        /// <summary>
        /// Get the current seed
        /// </summary>
        /// <returns>The seed</returns>
        public uint GetSeed()
        {
            return seed;
        }

        /// <summary>
        /// Get the next number
        /// </summary>
        /// <returns>A float between 0 and 1</returns>
        public float Next()
        {
            // The product is computed in uint and wraps modulo 2^32 before the % is applied.
            // Example: seed 1 gives 16807, then 282475249.
            seed = (16807 * seed) % UInt32.MaxValue;
            // Dividing by UInt32.MaxValue gives a value in [0, 1]; float rounding can make a seed
            // close to the max return exactly 1.
            return (float)seed / UInt32.MaxValue;
        }

        /// <summary>
        /// Get the next number, between 0 and the max value
        /// </summary>
        /// <param name="maxValue">The max value</param>
        /// <returns>The next random number</returns>
        public int Next(int maxValue)
        {
            // Truncates toward zero, so a positive maxValue gives 0..maxValue-1 except in the rare
            // case Next() rounds to 1. Example: 0.73 * 10 gives 7.
            return (int)(Next() * maxValue);
        }

        /// <summary>
        /// Get a random number in a bracket. Returned value is midpoint +/- delta
        /// </summary>
        /// <param name="midPoint">The center of the bracket</param>
        /// <param name="delta">The +/- delta amount</param>
        /// <returns>The number in the bracket</returns>
        public float RandomBracket(float midPoint, float delta)
        {
            // Example: midPoint 5, delta 2 gives a value from 3 to 7.
            return midPoint - delta + Next() * (delta * 2);
        }

        /// <summary>
        /// Get a random number in a non-symmetrical bracket. Returned value is
        /// midpoint +/- delta, where delta is some random value between
        /// minDelta and maxDelta
        /// </summary>
        /// <param name="midPoint">The center of the bracket</param>
        /// <param name="minDelta">The minimum delta</param>
        /// <param name="maxDelta">The maximum delta</param>
        public float RandomBracket(float midPoint, float minDelta, float maxDelta)
        {
            // Two draws are used, one for the size and one for the sign, so each call advances the
            // seed twice.
            float delta = minDelta + Next() * (maxDelta - minDelta);
            if (Next() < 0.5f)
                return midPoint + delta;

            return midPoint - delta;
        }

        /// <summary>
        /// Returns a random vector, pointing in some random direction, with a 
        /// length in the given range
        /// </summary>
        /// <param name="minLength">The minimum length</param>
        /// <param name="maxLength">The maximum length</param>
        public Vector2 RandomVector(float minLength, float maxLength)
        {
            float length = minLength + Next() * (maxLength - minLength);
            // The length draw happens before the angle draw; swapping them changes every seeded
            // sequence.
            return PixUtil.GetAngleUnitVector(Next() * MathHelper.TwoPi) * length;
        }
    }
}
