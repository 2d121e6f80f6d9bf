using System;
using System.Globalization;
using System.Windows.Data;

namespace TalraLio.Client.Common.Infrastructure.Converters
{
    /// <summary>
    /// Shows a text as one asterisk per character (AsteriskTextEdit's display text). The value
    /// itself is not converted back: the edit keeps the real text.
    /// </summary>
    public class TextToAstriskConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string ?? value?.ToString();
            return string.IsNullOrEmpty(text) ? string.Empty : new string('*', text.Length);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
