using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace TalraLio.Client.Module.Recorder.Converters
{
    /// <summary>
    /// Picks TrueValue when every bound value is true, else FalseValue (ProtectedToToolTipConverter
    /// adds the shortcut to the text it picks). One-way only.
    /// </summary>
    public class BooleanToStringConverter
    {
        public string TrueValue { get; set; }

        public string FalseValue { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var isTrue = values != null && values.Length > 0 && values.All(v => v is bool b && b);
            return isTrue ? TrueValue : FalseValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
