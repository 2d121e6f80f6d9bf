/*
 * One-way converter that builds a UI automation id for a calendar button by adding a
 * "_calendarButton" suffix to the bound string. For example, "dueDate" becomes
 * "dueDate_calendarButton".
 */
namespace TalraLio.Client.Forms.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class DateTimeButtonAutomationIdConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var baseId = value as String;

            // A null binding value gives an empty id rather than a bare "_calendarButton".
            if (value == null)
            {
                return string.Empty;
            }

            return string.Format("{0}_calendarButton", baseId);
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
