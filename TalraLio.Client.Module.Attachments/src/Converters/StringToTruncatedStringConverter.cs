/*
 * Shortens a bound string for display, cutting longer text and appending an ellipsis.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TalraLio.Client.Module.Attachments.Converters
{
    public class StringToTruncatedStringConverter : IValueConverter
    {
        public const string TRUNCATE_SUFFIX = "...";
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            // The default limit is 9, and a converter parameter overrides it after conversion to a
            // 16-bit integer.
            int truncationLength = 9;
            if (parameter != null)
            {
                truncationLength = System.Convert.ToInt16(parameter);
            }

            if (text != null && text.Length > truncationLength)
            {
                // Keeps limit minus 3 characters so the result is exactly the limit, e.g. 12
                // characters at limit 9 become 6 plus "...".
                text = text.Substring(0, truncationLength - 3) + TRUNCATE_SUFFIX;
            }

            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
