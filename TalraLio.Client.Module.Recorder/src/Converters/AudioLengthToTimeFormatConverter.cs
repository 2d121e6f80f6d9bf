using System;
using System.Globalization;
using System.Windows.Data;

namespace TalraLio.Client.Module.Recorder.Converters
{
    /// <summary>
    /// Formats an audio length given in tenths of a second, e.g. 6015 gives 00:10:01.5 and 754
    /// gives 01:15.4.
    /// </summary>
    public class AudioLengthToTimeFormatConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts value to format 'HH:mm:ss.S'.
        /// </summary>
        /// <param name="value">The value to be converted.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>The converted text string.</returns>
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // The value is read as a count of 100 ms units; negative or non-numeric input makes
            // Convert.ToUInt32 throw.
            var time = TimeSpan.FromMilliseconds(System.Convert.ToUInt32(value) * 100d);

            // allow for hours, or just use a '%m:%s.%S'
            var audioLength = time.Hours == 0
                ? string.Format(
                    "{0:D2}:{1:D2}.{2:D1}",
                    time.Minutes,
                    time.Seconds,
                    time.Milliseconds / 100)
                : string.Format(
                    "{0:D2}:{1:D2}:{2:D2}.{3:D1}",
                    time.Hours,
                    time.Minutes,
                    time.Seconds,
                    time.Milliseconds / 100);

            return audioLength;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        /// <param name="value">Not used.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>Not implemented.</returns>
        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
