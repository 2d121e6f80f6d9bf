/*
 * Turns an int depth into a Thickness with only a left value, Indent units per level, so nested
 * items step to the right.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace TalraLio.Client.Common.Infrastructure.Converters
{
    public class DepthToThicknessConverter: IValueConverter
    {
        private const double Indent = 10;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var depth = value as int?;

            // A depth of 3 gives a left of 30. Zero, negative, null or non-int values all give a
            // zero Thickness.
            if (depth.HasValue && depth.Value > 0)
            {
                return new Thickness(depth.Value * Indent, 0, 0, 0);
            }
            else
            {
                return new Thickness(0);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
