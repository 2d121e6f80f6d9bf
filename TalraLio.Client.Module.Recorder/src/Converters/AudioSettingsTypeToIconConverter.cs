namespace TalraLio.Client.Module.Recorder.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using TalraLio.Client.Module.Recorder.Model;

    /// <summary>
    /// Derives an appropriate icon source from an <see cref="AudioSettingsType"/>.
    /// </summary>
    public class AudioSettingsTypeToIconConverter : IValueConverter
    {
        /// <summary>
        /// The relative paths depend on where the consuming XAML sits.
        /// </summary>
        internal const string RecordVolumeIconResource = @"..\Resources\Mic-32x32.png";
        internal const string PlaybackVolumeIconResource = @"..\Resources\Speaker-32x32.png";
        internal const string WindingSpeedIconResource = @"..\Resources\Foward-Rewind-Speed-Blue.png";
        internal const string PlaybackSpeedIconResource = @"..\Resources\Play-32x32.png";
        internal const string ToneIconResource = @"..\Resources\equaliser-icon-32x32.png";
        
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
                switch (audioSettingsType)
                {

                      case AudioSettingsType.RecordingVolume:
                        return RecordVolumeIconResource;
                    case AudioSettingsType.PlaybackVolume:
                        return PlaybackVolumeIconResource;
                    case AudioSettingsType.PlaybackSpeed:
                        return PlaybackSpeedIconResource;
                    case AudioSettingsType.WindingSpeed:
                        return WindingSpeedIconResource;
                    case AudioSettingsType.Tone:
                        return ToneIconResource;
                    // Undefined gives an empty source instead of throwing.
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
