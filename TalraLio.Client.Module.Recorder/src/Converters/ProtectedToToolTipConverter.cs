namespace TalraLio.Client.Module.Recorder.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using TalraLio.Client.Module.Recorder.Model;
    using Properties;

    /// <summary>
    /// Provides appropriate tooltips based on the protected state
    /// </summary>
    public class ProtectedToToolTipConverter : BooleanToStringConverter, IMultiValueConverter
    {
        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="values">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null,
        /// the valid null value is used.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The base class picks the text from the bound values; the protect shortcut is then
            // appended in the culture's display form.
            object comment = base.Convert(values, targetType, parameter, culture);
            // Example: text "Protect" with a shortcut displayed as Ctrl+P gives "Protect
            // (Ctrl+P)".
            return $"{comment} ({ShortcutKeys.Protect.GetDisplayStringForCulture(culture)})";
        }
    }
}
