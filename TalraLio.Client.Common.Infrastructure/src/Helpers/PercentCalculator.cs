/*
 * Converts between a value in a min–max range and a whole percentage through RatioCalculator; for
 * example, min 0, max 200 and value 50 give ratio 0.25, so 25.
 */
namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public static class PercentCalculator
    {
        public static int ToPercentage(int min, int max, double value)
        {
            return (int)(RatioCalculator.ToRatio(min, max, value) * 100);
        }

        public static double FromPercentage(int min, int max, int percentage)
        {
            return RatioCalculator.FromRatio(min, max, percentage / 100.0);
        }
    }
}
