/*
 * Maps a NotificationType binding value to a small toast icon loaded from this assembly's
 * resources. Error maps to the warning image and every other enum value, including Warning, maps
 * to the tick image. A null or non-NotificationType value also gets the warning image. ConvertBack
 * throws, so the converter only supports one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Now.Infrastructure.Converters
{
    public class NotificationTypeToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as-cast to a nullable enum yields null for any value that is not a boxed
            // NotificationType.
            var notificationType = value as NotificationType?;

            if (notificationType.HasValue)
            {
                switch (notificationType.Value)
                {
                    case NotificationType.Error:
                        return new BitmapImage(new Uri("/TalraLio.Now.Infrastructure;component/Resources/ToastWarningSml.png", UriKind.Relative));

                    default:
                        return new BitmapImage(new Uri("/TalraLio.Now.Infrastructure;component/Resources/ToastTickSml.png", UriKind.Relative));
                }
            }
            return new BitmapImage(new Uri("/TalraLio.Now.Infrastructure;component/Resources/ToastWarningSml.png", UriKind.Relative));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
