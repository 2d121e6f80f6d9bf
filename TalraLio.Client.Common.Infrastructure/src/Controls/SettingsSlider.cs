/*
 * A Slider carrying extra dependency properties for start, middle and end captions and for the
 * visibility of a percentage. It adds no behaviour of its own, so a style or template must bind
 * these values to show them. The captions default to null and PercentageVisibility defaults to
 * Visible.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using static System.Double;

namespace TalraLio.Client.Common.Infrastructure.Controls
{
    public class SettingsSlider : Slider
    {
        /// <summary>
        /// Each registration uses a literal name that must stay equal to its CLR property's name.
        /// XAML and bindings find the property by that name and go past the wrapper properties.
        /// </summary>
        public static readonly DependencyProperty StartLabelProperty =
           DependencyProperty.Register("StartLabel", typeof(string), typeof(SettingsSlider), new PropertyMetadata(null));

        public static readonly DependencyProperty EndLabelProperty =
            DependencyProperty.Register("EndLabel", typeof(string), typeof(SettingsSlider), new PropertyMetadata(null));

        public static readonly DependencyProperty MiddleLabelProperty =
            DependencyProperty.Register("MiddleLabel", typeof(string), typeof(SettingsSlider), new PropertyMetadata(null));

        public static readonly DependencyProperty PercentageVisibilityProperty =
            DependencyProperty.Register("PercentageVisibility", typeof(Visibility), typeof(SettingsSlider), new PropertyMetadata(Visibility.Visible));

        public string StartLabel
        {
            get => (string)GetValue(StartLabelProperty);
            set => SetValue(StartLabelProperty, value);
        }

        public string EndLabel
        {
            get => (string)GetValue(EndLabelProperty);
            set => SetValue(EndLabelProperty, value);
        }

        public string MiddleLabel
        {
            get => (string)GetValue(MiddleLabelProperty);
            set => SetValue(MiddleLabelProperty, value);
        }

        /// <summary>
        /// Typed as Visibility so a template can bind an element's Visibility to it directly, with
        /// no converter.
        /// </summary>
        public Visibility PercentageVisibility
        {
            get => (Visibility)GetValue(PercentageVisibilityProperty);
            set => SetValue(PercentageVisibilityProperty, value);
        }
    }
}
