/*
 * Converts a nullable DateTime to text in the invariant culture and parses text back the same way.
 * Because the culture is fixed, the round-trip text does not depend on the user's regional
 * settings.
 */
namespace TalraLio.Client.Forms.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    

    public class DateTimeToStringConverter : IValueConverter
    {
        private const string ErrorResult = "DateTimeToStringConversionFailed";
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays null when the value is null or not a DateTime, so the binding target receives
            // null rather than text.
            string result = null;

            try
            {
                var dateTimeValue = value as DateTime?;

                if (dateTimeValue.HasValue)
                {
                    result = dateTimeValue.Value.ToString(CultureInfo.InvariantCulture);
                }
            }
            catch (Exception)
            {
                // Any exception during formatting is turned into the marker string, so the binding
                // does not fail.
                result = ErrorResult;
            }
            
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert.ToDateTime turns a null value into DateTime.MinValue. Text that does not
            // parse in the invariant culture throws, and that exception is not caught here.
            return System.Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }
    }
}
