using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace TalraLio.Client.Common.Infrastructure.Converters
{
    /// <summary>        
    /// This is a copy of BoolToVisibilityConverter, but it return the CollapsedIfFalse parameter if false and not Hidden.
    /// It is done to avoid interference when set visibility in ui. 
    /// </summary>
    /// <remarks>
    /// This was done because when using animation and setting the visiblility it also overrides any visibility bindings in the ui.
    /// XAML using x:Static would not work, because it cannot convert from Visibility to object.
    /// Ref http://www.wpfwiki.com/WPF%20Default%20to%20Visible
    /// </remarks>
    public class ExtendedBoolToVisibilityConverter : IValueConverter
    {
        private readonly BooleanToVisibilityConverter _converter;

        /// <summary>
        /// Initialize a new instance of <see cref="ExtendedBoolToVisibilityConverter"/>.
        /// </summary>
        public ExtendedBoolToVisibilityConverter()
        {
            _converter = new BooleanToVisibilityConverter();
        }

        /// <summary>
        /// Converts a bool to a Visibility.
        /// </summary>
        /// <param name="value">The value to convert to Visibility.</param>
        /// <param name="targetType">The target type of the conversion.</param>
        /// <param name="parameter">The parameter used for the conversion.</param>
        /// <param name="culture">The culture used for the conversion.</param>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The standard converter gives Visible for true and Collapsed for false; a non-bool
            // value also gives Collapsed.
            var returnValue = _converter.Convert(value, targetType, parameter, culture);

            // Only a non-visible result can be replaced, so true always stays Visible whatever the
            // parameter.
            if (parameter != null && ((Visibility) returnValue) != Visibility.Visible)
            {
                // A parameter of any other type, such as the plain string a XAML attribute
                // supplies, is ignored and Collapsed stands.
                if (parameter is Visibility visibility)
                {
                    // For example, false with parameter Visibility.Hidden returns Hidden instead
                    // of Collapsed.
                    returnValue = visibility;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Converts a Visibility to a bool.
        /// </summary>
        /// <param name="value">The value to convert to bool.</param>
        /// <param name="targetType">The target type of the conversion.</param>
        /// <param name="parameter">The parameter used for the conversion.</param>
        /// <param name="culture">The culture used for the conversion.</param>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Defers to the standard converter. Only Visibility.Visible maps back to true; Hidden
            // and Collapsed both give false, whatever the parameter.
            return _converter.ConvertBack(value, targetType, parameter, culture);
        }
    }
}
