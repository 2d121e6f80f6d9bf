/*
 * Turns a ConnectionDisplayStatus into a pack URI for a 48x48 connection icon in the
 * Infrastructure assembly, for use in one-way WPF bindings.
 */
using System;
using System.Globalization;
using System.Windows;
using TalraLio.Client.Module.StatusBar.ViewModel;

namespace TalraLio.Client.Module.StatusBar.Converters
{
/// <summary>
/// Converter for a connection status shows different icons for each connection status
/// </summary>
public class ConnectionStatusIconConverter : System.Windows.Data.IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        string imageName;
        // A value that is not a ConnectionDisplayStatus, including null, returns
        // DependencyProperty.UnsetValue, so the binding uses its fallback value.
        if (value is ConnectionDisplayStatus)
        {
            switch ((ConnectionDisplayStatus)value)
            {
                case ConnectionDisplayStatus.Connected:
                    imageName = "Connection-Connected-48x48.png";
                    break;
                case ConnectionDisplayStatus.Connecting:
                // Waiting shares the Connecting icon; only the tooltip converter tells the two
                // apart.
                case ConnectionDisplayStatus.Waiting:
                    imageName = "Connection-Connecting-48x48.png";
                    break;
                case ConnectionDisplayStatus.Disconnected:
                    imageName = "Connection-Disconnected-48x48.png";
                    break;
                default:
                    return DependencyProperty.UnsetValue;
            }
        }
        else
        {
            return DependencyProperty.UnsetValue;
        }
        // For example, Connected gives the Infrastructure component path ending in
        // Resources/Icons/Connection-Connected-48x48.png.
        return "pack://application:,,,/TalraLio.Client.Infrastructure;component/Resources/Icons/" + imageName;
    }

    /// <summary>
    /// The binding is display-only, so converting back always throws.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
}
