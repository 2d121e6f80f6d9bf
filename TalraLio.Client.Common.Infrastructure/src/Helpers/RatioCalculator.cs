/*
 * Maps a value in a min–max range to a ratio and back; for example, min 10, max 20 and value 15
 * give 0.5, and ratio 0.5 maps back to 15.
 */
using System;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public static class RatioCalculator
    {
        public static double ToRatio(int min, int max, double value)
        {
            return (value - min) / (max - min);
        }

        public static int FromRatio(int min, int max, double value)
        {
            return (int)((max - min) * value) + min;
        }

        private static void ValidateBoundaries(int min, int max)
        {
            if (min == max || max - min < 0)
            {
                throw new ArgumentException("The maximum and minimum values are invalid");
            }
        }
    }
}
