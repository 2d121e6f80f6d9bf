/*
 * Binding converter between decimal values and the text shown in a numeric input, using the
 * binding's culture in both directions. Inputs it does not handle give "0" one way and 0 the other
 * way instead of failing.
 */
namespace TalraLio.Client.Forms.Converters
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows.Data;

    public class NumericTextToDecimalConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is decimal && targetType == typeof(string))
            {
                return ((decimal)value).ToString(culture);
            }

            // Used when the value is not a decimal or the target is not string.
            return 0.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            decimal result = default(decimal);
            
            if (value is string && targetType == typeof(decimal))
            {
                // AllowDecimalPoint alone rejects signs, group separators and surrounding spaces.
                // A failed parse leaves result at 0, so "-5" or "1,000" in en-US gives 0, while
                // "12.5" gives 12.5.
                decimal.TryParse((string)value, NumberStyles.AllowDecimalPoint, culture, out result);
                return result;
            }

            return result;
        }
    }
}
