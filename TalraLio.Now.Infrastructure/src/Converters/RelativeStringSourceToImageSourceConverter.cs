/*
 * Turns a non-empty relative path string from a binding into an image fetched through an
 * IBitmapCache, and returns null for null, empty or non-string values. Unity uses the injection
 * constructor, while XAML instantiation takes the parameterless one, which builds its own
 * BitmapCache. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TalraLio.Client.Common.Infrastructure.Helpers;
using Unity;

namespace TalraLio.Now.Infrastructure.Converters
{
    public class RelativeStringSourceToImageSourceConverter : IValueConverter
    {
        private readonly IBitmapCache _bitmapCache;

        public RelativeStringSourceToImageSourceConverter() : this(new BitmapCache())
        {
        }
        [InjectionConstructor]
        public RelativeStringSourceToImageSourceConverter(IBitmapCache bitmapCache) {
            _bitmapCache = bitmapCache;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string stringValue = value as string;
            if (!string.IsNullOrEmpty(stringValue))
            {
                // The string must be a valid relative URI, or the Uri constructor throws.
                return _bitmapCache.Get(new Uri(stringValue, UriKind.Relative));
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
