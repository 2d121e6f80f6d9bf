/*
 * Two-way WPF binding converter between an Alignment value and a Thickness margin. Convert gives
 * Center a margin with no left shift and gives everything else a margin shifted 165 units left.
 * ConvertBack recovers the alignment from the margin's left edge.
 */
namespace TalraLio.Client.Forms.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows;

    using TalraLio.Client.Forms.View;

    using Math = System.Math;

    public class AlignmentToMarginConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not Alignment.Center, including null or a non-Alignment object,
            // falls through to the shifted margin.
            if (value is Alignment && (Alignment) value == Alignment.Center)
            {
                return new Thickness(0, -2, 0, 0);
            }

            return new Thickness(-165, -2, 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Thickness)
            {
                // A near-zero tolerance is used rather than exact equality on the double. A left
                // edge of 0 maps back to Center; -165, or any other value or a non-Thickness
                // input, maps to Left.
                if (Math.Abs(((Thickness)value).Left) < 0.0001)
                {
                    return Alignment.Center;
                }
            }
            return Alignment.Left;
        }
    }
}
