namespace TalraLio.Client.Module.Recorder.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using TalraLio.Client.Module.Recorder.Properties;

    /// <summary>
    /// Converts the 0-1 value on a typist speed slider into a retime percentage formatted for display in the tooltip
    /// </summary>
    public class SpeedSliderTooltipConverter : IValueConverter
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
            if (value is double speedSlider)
            {
                // The slider runs from 0 to 1, centred at 0.5. Example: 0.75 gives 75 - 50 = +25,
                // and 0.2 gives 20 - 50 = -30. The cast truncates, so 0.505 still gives 0.
                var retimePercentage = (int)(speedSlider * 100) - 50;
                // The centre shows the real-time caption instead of "0%".
                if (retimePercentage == 0)
                {
                    return Properties.Resources.RealTimeCaption;
                }

                var modifier = string.Empty;
                if (retimePercentage > 0)
                {
                    // Negative values already carry their minus sign, so only positive values need
                    // one added.
                    modifier = "+";
                }

                return $"{modifier}{retimePercentage}%";
            }

            // Any value that is not a boxed double, null included, gives an empty tooltip.
            return string.Empty;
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
