namespace TalraLio.Client.Module.Recorder.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;
    using TalraLio.Client.Infrastructure.States;

    /// <summary>
    /// Provides appropriate colors to represent tentative rewinds
    /// </summary>
    public class RecordModeToColourConverter : IValueConverter
    {
        private readonly ICustomColourProvider _colourProvider;

        /// <summary>
        /// Green block brush
        /// </summary>
        public const string GreenBlockBrush = "GreenBlockBrush";

        /// <summary>
        /// Red block brush
        /// </summary>
        public const string RedBlockBrush = "RedBlockBrush";

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordModeToColourConverter"/> class.
        /// </summary>
        public RecordModeToColourConverter()
            : this(new CustomColourProvider())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordModeToColourConverter"/> class.
        /// </summary>
        /// <param name="colourProvider">The colour provider.</param>
        public RecordModeToColourConverter(ICustomColourProvider colourProvider)
        {
            _colourProvider = colourProvider;
        }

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
            // Null is shown as neutral grey instead of an error.
            if (value == null)
            {
                return new SolidColorBrush(Colors.LightGray);
            }

            // A value or parameter that is not a RecordMode becomes null. A null parameter means
            // "any direction", so the mode alone picks the colour.
            var recordMode = value as RecordMode?;
            var operationDirection = parameter as RecordMode?;

            // Overwrite is green when the parameter is Overwrite or absent.
            if (recordMode == RecordMode.Overwrite && operationDirection == RecordMode.Overwrite
                || (recordMode == RecordMode.Overwrite && !operationDirection.HasValue))
            {
                return _colourProvider.GetSolidBrush(GreenBlockBrush);
            }

            // Insert is red when the parameter is Insert or absent; a parameter that does not
            // match falls through to grey.
            if (recordMode == RecordMode.Insert && operationDirection == RecordMode.Insert
                || (recordMode == RecordMode.Insert && !operationDirection.HasValue))
            {
                return _colourProvider.GetSolidBrush(RedBlockBrush);
            }

            return new SolidColorBrush(Colors.LightGray);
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
