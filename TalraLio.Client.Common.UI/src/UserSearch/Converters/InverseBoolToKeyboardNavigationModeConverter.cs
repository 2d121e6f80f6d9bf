/*
 * Maps a boolean to a KeyboardNavigationMode, one way only: true gives None, and false gives the
 * mode named by the converter parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Input;

namespace TalraLio.Client.Common.UI.UserSearch.Converters
{
    public class InverseBoolToKeyboardNavigationModeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isNone = (bool)value;
            // The parameter must be a mode name such as "Cycle", and it is parsed even when the
            // value is true.
            var mode = (KeyboardNavigationMode)Enum.Parse(typeof(KeyboardNavigationMode), parameter.ToString());

            return isNone
                       ? KeyboardNavigationMode.None
                       : mode;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
