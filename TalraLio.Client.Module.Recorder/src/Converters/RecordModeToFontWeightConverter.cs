namespace TalraLio.Client.Module.Recorder.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using TalraLio.Client.Infrastructure.States;

    /// <summary>
    /// Provides appropriate font weights to represent tentatively rewound audio
    /// </summary>
    public class RecordModeToFontWeightConverter : IValueConverter
    {
        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null,
        /// the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return FontWeights.Normal;
            }

            // Unlike the colour converter, a missing parameter never matches here, so bold needs
            // an explicit matching parameter.
            var recordMode = value as RecordMode?;
            var operationDirection = parameter as RecordMode?;

            // Bold only when the mode equals the parameter; any other case, including a
            // non-RecordMode value, gives Normal.
            if  (recordMode == RecordMode.Overwrite && operationDirection == RecordMode.Overwrite
                || recordMode == RecordMode.Insert && operationDirection == RecordMode.Insert)
            {
                return FontWeights.Bold;
            }

            return FontWeights.Normal;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null,
        /// the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
