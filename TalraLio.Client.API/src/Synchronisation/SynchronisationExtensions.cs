/*
 * Parses strings as doubles using British number formatting, where a dot marks decimals.
 */
using System.Globalization;

namespace TalraLio.Client.API.Synchronisation
{
    public static class SynchronisationExtensions
    {
        public static double ParseToUkDouble(this string input)
        {
            // Null input or text not in that format makes double.Parse throw.
            return double.Parse(input, new CultureInfo("en-GB"));
        }
    }
}
