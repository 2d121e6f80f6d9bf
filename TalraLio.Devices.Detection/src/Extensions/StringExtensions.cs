using System;

namespace TalraLio.Devices.Detection.Extensions
{
    /// <summary>
    /// String.Contains with a comparison, which .NET Framework 4.8 lacks (020 DeviceMatcher matches device ids
    /// with it, 041 StatusViewModelFactory the speech recognition service's name).
    /// </summary>
    public static class StringExtensions
    {
        public static bool Contains(this string source, string value, StringComparison comparison)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (value == null)
                throw new ArgumentNullException(nameof(value));

            return source.IndexOf(value, comparison) >= 0;
        }
    }
}
