using System;
using System.Windows.Data;

namespace TalraLio.Client.Common.Infrastructure.Converters
{
    /// <summary>
    /// Formats a text value shall it be empty or not
    /// </summary>
    public class ValueToFormattedStringConverter : IValueConverter
    {
        /// <summary>
        /// The formating to use for the value
        /// </summary>
        public string FormatWithValue { get; set; }

        /// <summary>
        /// The string to return if there is no value
        /// </summary>
        public string FormatWithoutValue { get; set; }

        /// <summary>
        /// Converter method
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string convertionResult = null;
            // Null input returns FormatWithoutValue, or null if that is unset.
            if (value == null)
            {
                convertionResult = FormatWithoutValue;
            }
            else
            {
                // An empty string, or an unset FormatWithValue, leaves the result null, so the
                // input is returned unchanged.
                if (value.ToString().Length > 0 && FormatWithValue != null)
                {
                    // The value fills placeholder {0}: "Ref: {0}" with 42 gives "Ref: 42". A
                    // malformed format throws FormatException.
                    convertionResult = string.Format(FormatWithValue, value);
                }
            }

            return convertionResult ?? value;
        }

        /// <summary>
        /// Unused
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
