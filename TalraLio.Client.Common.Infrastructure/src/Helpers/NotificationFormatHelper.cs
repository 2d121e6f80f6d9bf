/*
 * String extension that cuts text longer than a given length and appends an ellipsis.
 */
using System;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public static class NotificationFormatHelper
    {
        private const string TruncatedStringFormat = "{0}...";

        public static string TruncateString(this string stringToTruncate, int lengthToTruncateTo)
        {
            if (stringToTruncate == null)
            {
                return null;
            }

            if (stringToTruncate.Length <= lengthToTruncateTo)
            {
                return stringToTruncate;
            }
            // The result is lengthToTruncateTo characters plus "...": "Hello world" with 5 gives
            // "Hello...". A negative length makes Substring throw.
            return String.Format(TruncatedStringFormat, stringToTruncate.Substring(0, lengthToTruncateTo));
        }
    }
}
