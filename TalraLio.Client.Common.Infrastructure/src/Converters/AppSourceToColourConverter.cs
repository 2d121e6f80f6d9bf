/*
 * Turns a TalraLioAppSource value into a top-to-bottom LinearGradientBrush. Now gets a red
 * gradient, and every other value, or no value at all, gets a blue one. A new brush is built on
 * each call, and ConvertBack throws, so the converter only serves one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.Common.Infrastructure.Converters
{
    public class AppSourceToColourConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as-cast yields null for a null value and for any object that is not a
            // TalraLioAppSource, which sends such values to the fallback branch below.
            var appSource = value as TalraLioAppSource?;

            // StartPoint (0,0) to EndPoint (0,1), in coordinates relative to the filled area, runs
            // the gradient from the top edge to the bottom edge.
            LinearGradientBrush brush = new LinearGradientBrush()
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(0, 1)
            };

            if (appSource != null)
            {
                if (appSource == TalraLioAppSource.Now)
                {
                    brush.GradientStops.Add(new GradientStop(Color.FromRgb(216, 94, 64), 0));
                    brush.GradientStops.Add(new GradientStop(Color.FromRgb(208, 50, 39), 1));
                    return brush;
                }
                else
                {
                    brush.GradientStops.Add(new GradientStop(Color.FromRgb(92, 169, 221), 0));
                    brush.GradientStops.Add(new GradientStop(Color.FromRgb(58, 169, 224), 1));
                    return brush;
                }
            }
            else
            {
                // A null or non-TalraLioAppSource value falls back to the blue gradient rather
                // than returning no brush.
                brush.GradientStops.Add(new GradientStop(Color.FromRgb(92, 169, 221), 0));
                brush.GradientStops.Add(new GradientStop(Color.FromRgb(58, 169, 224), 1));
                return brush;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
