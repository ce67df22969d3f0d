using System;
using System.Text;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public static class PixUtil
    {
        /// <summary>
        /// A modulo that is never negative: Mod(-4, 16) is 12.
        /// </summary>
        public static int Mod(int value, int modulus)
        {
            // A modulus of zero throws DivideByZeroException.
            int result = value % modulus;
            return result < 0 ? result + modulus : result;
        }//End method Mod

        public static float Lerp(float from, float to, float amount)
        {
            // The amount is not clamped: Lerp(0, 10, 2) gives 20.
            return from + (to - from) * amount;
        }//End method Lerp

        public static float Clamp(float value, float min, float max)
        {
            // If min is above max, min wins: Clamp(5, 10, 0) gives 10.
            return Math.Max(min, Math.Min(max, value));
        }//End method Clamp

        public static int Clamp(int value, int min, int max)
        {
            return Math.Max(min, Math.Min(max, value));
        }//End method Clamp

        public static Vector2 GetAngleUnitVector(float angle)
        {
            // The angle is in radians; 0 gives (1, 0).
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }//End method GetAngleUnitVector

        public static void AppendNumber(StringBuilder sb, int number)
        {
            sb.Append(number);
        }//End method AppendNumber

        /// <summary>
        /// Pads with leading zeros to at least minDigits: 7 with 3 digits gives "007".
        /// </summary>
        public static void AppendNumber(StringBuilder sb, int number, int minDigits)
        {
            // The sign goes before the zeros: -7 with 3 digits gives "-007".
            if (number < 0)
            {
                sb.Append('-');
                number = -number;
            }

            string digits = number.ToString();
            // Math.Max keeps the count at zero when the number already has enough digits.
            sb.Append('0', Math.Max(0, minDigits - digits.Length));
            sb.Append(digits);
        }//End method AppendNumber
    }//End class PixUtil
}
