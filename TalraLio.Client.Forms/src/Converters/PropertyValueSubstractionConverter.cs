namespace TalraLio.Client.Forms.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Adds the numeric converter parameter to the bound value, and ConvertBack subtracts it again.
    /// Either side that is null or cannot be parsed as a double counts as 0.
    /// </summary>
    public class PropertyValueSubstractionConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var valueDouble = 0d;

            // Parsed with the current culture's number format. For example, a value of 100 with a
            // parameter of "20" gives 120, and "-20" gives 80.
            double.TryParse(value?.ToString(), out valueDouble);

            var parameterDouble = 0d;
            
            double.TryParse(parameter?.ToString(), out parameterDouble);

            return valueDouble + parameterDouble; 
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var valueDouble = 0d;

            double.TryParse(value?.ToString(), out valueDouble);

            var parameterDouble = 0d;

            double.TryParse(parameter?.ToString(), out parameterDouble);

            // This undoes Convert: 120 with "20" returns 100.
            return valueDouble - parameterDouble; 
        }

        #endregion
    }
}
