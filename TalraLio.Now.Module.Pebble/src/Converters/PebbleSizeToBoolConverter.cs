/*
 * Drives a group of size options: each option is checked when the bound WindowSize equals the size
 * in its PebbleSizeInfo, and checking it writes that size back.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TalraLio.Client.API.Model;
using TalraLio.Now.Module.Pebble.Helper;

namespace TalraLio.Now.Module.Pebble.Converters
{
    public class PebbleSizeToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var size = (WindowSize)value;
            // The parameter is cast directly, so every binding that uses this converter must
            // supply a PebbleSizeInfo.
            var sizeInfo = (PebbleSizeInfo)parameter;
            return size == sizeInfo.WindowSize;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var sizeInfo = (PebbleSizeInfo)parameter;
            // Unchecking an option leaves IconSize as it is; checking one yields that option's
            // size.
            return (bool) value ? sizeInfo.WindowSize : Binding.DoNothing;
        }
    }
}
