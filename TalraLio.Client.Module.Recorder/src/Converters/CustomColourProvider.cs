namespace TalraLio.Client.Module.Recorder.Converters
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Provides a way to access custom colours defined in XAML as static resources
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CustomColourProvider : ICustomColourProvider
    {
        /// <summary>
        /// Gets a solid brush
        /// </summary>
        /// <param name="colorName">Name of the color.</param>
        /// <returns></returns>
        public SolidColorBrush GetSolidBrush(string colorName)
        {
            // Returns null when the key is missing or the resource is not a SolidColorBrush; this
            // needs Application.Current to exist.
            return Application.Current.Resources[colorName] as SolidColorBrush;
        }
    }
}
