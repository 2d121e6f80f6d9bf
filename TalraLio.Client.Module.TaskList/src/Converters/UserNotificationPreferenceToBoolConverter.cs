using System;
using System.Globalization;
using System.Windows.Data;

namespace TalraLio.Client.Module.TaskList.Converters
{
    /// <summary>
    /// Ties a notification option's radio button to the selected preference; the converter parameter is that
    /// option's UserNotificationPreference.
    /// </summary>
    public class UserNotificationPreferenceToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, parameter);
        }

        /// <summary>
        /// Checking an option selects its preference; unchecking one leaves the preference to the option checked.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? parameter : Binding.DoNothing;
        }
    }
}
