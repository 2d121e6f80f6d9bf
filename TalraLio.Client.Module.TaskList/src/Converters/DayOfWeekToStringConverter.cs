using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;
using Resource = TalraLio.Client.Module.TaskList.Properties.Resources;

namespace TalraLio.Client.Module.TaskList.Converters
{
    /// <summary>
    /// Converts DayOfWek enum to descriptive string value.
    /// </summary>
    public class DayOfWeekToStringConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value gives null, and any value that does not parse as a DayOfWeek name or
            // number also gives null.
            if (value == null)
                return null;

            DayOfWeek dayOfWeek;
            // Parsing ToString lets the bound value be a DayOfWeek, its name, or a numeric string.
            // A number outside 0 to 6 still parses and reaches the default branch.
            if (Enum.TryParse(value.ToString(), out dayOfWeek))
            {                
                switch (dayOfWeek)
                {
                    case DayOfWeek.Monday:
                        return Resource.Monday;
                    case DayOfWeek.Tuesday:
                        return Resource.Tuesday;
                    case DayOfWeek.Wednesday:
                        return Resource.Wednesday;
                    case DayOfWeek.Thursday:
                        return Resource.Thursday;
                    case DayOfWeek.Friday:
                        return Resource.Friday;
                    case DayOfWeek.Saturday:
                        return Resource.Saturday;
                    case DayOfWeek.Sunday:
                        return Resource.Sunday;
                    default:
                        // Reached only by numeric values outside the defined days, for example
                        // "9".
                        throw new InvalidEnumArgumentException();                        
                }
                
            } return null;
        }


        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <exception cref="NotImplementedException">This method isn't implemented.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
