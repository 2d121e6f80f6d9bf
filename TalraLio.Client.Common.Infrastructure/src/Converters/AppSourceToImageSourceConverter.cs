/*
 * Maps a TalraLioAppSource value to a WPF image for binding. Now gives the RedPebble pack
 * resource, and any other value, null or non-enum input gives the LargeLoginLogo resource.
 * Conversion runs one way, and binding back throws.
 */
using System.Windows.Media.Imaging;

namespace TalraLio.Client.Common.Infrastructure.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Interfaces;

    public class AppSourceToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The nullable 'as' cast yields null for null or any non-TalraLioAppSource input, so
            // it never throws.
            TalraLioAppSource? appSource = value as TalraLioAppSource?;
            if (appSource.HasValue)
            {
                if (appSource.Value == TalraLioAppSource.Now)
                {
                    return new BitmapImage(
                        new Uri("/TalraLio.Client.Common.Infrastructure;component/Resources/RedPebble.png",
                                UriKind.Relative));
                }

                return new BitmapImage(new Uri("/TalraLio.Client.Common.Infrastructure;component/Resources/LargeLoginLogo.png",
                                       UriKind.Relative));
            }

            return new BitmapImage(new Uri("/TalraLio.Client.Common.Infrastructure;component/Resources/LargeLoginLogo.png",
                                  UriKind.Relative));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only source-to-target bindings are supported.
            throw new NotSupportedException();
        }
    }
}
