using System;
using System.Globalization;
using System.Windows.Data;

namespace TalraLio.Client.Module.TaskList.Converters
{
    /// <summary>
    /// Gives a grid column with a date display format a DateTime to format: a date held as text is
    /// parsed; anything else is passed on as it is.
    /// </summary>
    public class DateStringToDateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            if (string.IsNullOrWhiteSpace(text))
                return value;

            DateTime date;
            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date)
                || DateTime.TryParse(text, culture ?? CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
            {
                return date;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
