/*
 * Turns a bound image path string into a cached bitmap for WPF image bindings. Pack URIs go
 * straight to the bitmap cache. Other strings are joined to the application base directory and
 * loaded only when the file accessor reports that the file exists. Anything else yields null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.Common.Infrastructure.Helpers;
using Unity;

namespace TalraLio.Client.Common.Infrastructure.Converters
{
    public class RelativeStringToImageSourceConverter : IValueConverter
    {
        private readonly IFileAccessor _fileAccessor;
        private readonly IBitmapCache _bitmapCache;

        /// <summary>
        /// The parameterless constructor lets XAML create the converter with a default cache and
        /// default file access. Unity uses the constructor marked with InjectionConstructor to
        /// supply both.
        /// </summary>
        public RelativeStringToImageSourceConverter() : this(new BitmapCache(), new FileAccessor())
        {
        }

        [InjectionConstructor]
        public RelativeStringToImageSourceConverter(IBitmapCache bitmapCache, IFileAccessor fileAccessor)
        {
            _bitmapCache = bitmapCache;
            _fileAccessor = fileAccessor;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Apparently, this is the way to determine the physical path for a WPF app
            var rootFolder = AppDomain.CurrentDomain.BaseDirectory;

            if (value is string relativeImagePath && !string.IsNullOrEmpty(relativeImagePath))
            {
                if (relativeImagePath.StartsWith("pack://"))
                {
                    return _bitmapCache.Get(new Uri(relativeImagePath, UriKind.Absolute));
                }

                // Path.Combine returns the second path unchanged when it is rooted, so an absolute
                // path skips the base directory.
                var completeImagePath = Path.Combine(rootFolder, relativeImagePath);

                if (_fileAccessor.Exists(completeImagePath))
                {
                    return _bitmapCache.Get(new Uri(completeImagePath, UriKind.Absolute));
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
