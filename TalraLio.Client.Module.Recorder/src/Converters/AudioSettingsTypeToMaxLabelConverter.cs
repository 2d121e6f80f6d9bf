namespace TalraLio.Client.Module.Recorder.Converters
{
    using System;
    using System.Globalization;
    using System.Resources;
    using System.Windows.Data;
    using TalraLio.Client.Module.Recorder.Model;
    using TalraLio.Client.Module.Recorder.Properties;

    /// <summary>
    /// Derives an appropriate maximum label from an <see cref="AudioSettingsType"/>.
    /// </summary>
    public class AudioSettingsTypeToMaxLabelConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null,
        /// the valid null value is used.</returns>
        /// <exception cref="ArgumentNullException">
        /// <para>value is a null reference (Nothing in Visual Basic).</para>
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <para>value is not an AudioSettingsType instance.</para>
        /// </exception>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws instead of returning a fallback, so a binding that is not yet
            // resolved will surface an error.
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            if (value is AudioSettingsType audioSettingsType)
            {
                // Volume settings share one label, and the two speed settings share another.
                switch (audioSettingsType)
                {

                    case AudioSettingsType.RecordingVolume:
                        return Properties.Resources.Loud;
                    case AudioSettingsType.PlaybackVolume:
                        return Properties.Resources.Loud;
                    case AudioSettingsType.PlaybackSpeed:
                        return Properties.Resources.Fast;
                    case AudioSettingsType.WindingSpeed:
                        return Properties.Resources.Fast;
                    case AudioSettingsType.Tone:
                        return Properties.Resources.Treble;
                    // Undefined gives an empty label instead of throwing.
                    case AudioSettingsType.Undefined:
                        return string.Empty;
                }
            }

            // Reached for a non-AudioSettingsType value and for any enum value not listed above,
            // including values added to the enum later.
            throw new ArgumentException(nameof(value));
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, </returns>
        ///	the valid null value is used.
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
