/*
 * Turns a WindowSize into the pixel size listed for it in PebbleSizes, for one-way bindings only,
 * since ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TalraLio.Client.API.Model;
using TalraLio.Now.Module.Pebble.Helper;

namespace TalraLio.Now.Module.Pebble.Converters
{
    public class PebbleSizeToPixelSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var size = (WindowSize) value;
                // The first entry with a matching WindowSize wins; Medium and Default both map to
                // 75, so either gives 75.
                foreach (var pebbleSizeInfo in PebbleSizes.PebbleSizeDefinitions)
                {
                    if (pebbleSizeInfo.WindowSize == size)
                    {
                        return pebbleSizeInfo.Size;
                    }
                }
            }
            catch (InvalidCastException)
            {
            }

            // A value that is not a WindowSize, or one with no entry, yields null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
