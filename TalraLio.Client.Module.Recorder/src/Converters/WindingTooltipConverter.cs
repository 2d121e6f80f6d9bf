/*
 * Binding converter that shows a winding speed as a multiplier label such as '76x'.
 */
using System;
using System.Windows.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace TalraLio.Client.Module.Recorder.Converters
{
    [ExcludeFromCodeCoverage]
    public class WindingTooltipConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a boxed double, including a boxed int, gives null here and
            // produces an empty string.
            double? val = value as double?;
            if (val.HasValue)
            {
                // Example: 0.5 * 150 = 75, cast to int is 75, plus 1 gives '76x'; 0 gives '1x' and
                // 1 gives '151x'.
                int factor = (int)(val * 150) + 1;
                return string.Format("{0}x", factor);
            }
            else
            {
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
