/*
 * Picks the localized tooltip text for a ConnectionDisplayStatus from the module's resources,
 * giving Waiting its own text apart from Connecting.
 */
using System;
using System.Windows;
using System.Windows.Data;
using TalraLio.Client.Module.StatusBar.Properties;
using TalraLio.Client.Module.StatusBar.ViewModel;

namespace TalraLio.Client.Module.StatusBar.Converters
{
/// <summary>
/// This is used to determine the correct text for the Connection Status indicator tooltip
/// </summary>
public class ConnectionStatusToolTipConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // A non-enum value, or an enum value not listed in the switch, falls through to UnsetValue
        // below.
        if (value is ConnectionDisplayStatus)
        {
            switch ((ConnectionDisplayStatus)value)
            {
                case ConnectionDisplayStatus.Connected:
                    return Resources.Connected;
                case ConnectionDisplayStatus.Connecting:
                    return Resources.Connecting;
                case ConnectionDisplayStatus.Waiting:
                    return Resources.Waiting;
                case ConnectionDisplayStatus.Disconnected:
                    return Resources.Disconnected;
            }
        }
        return DependencyProperty.UnsetValue;
    }

    /// <summary>
    /// The conversion is one-way, so converting back always throws.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
}
