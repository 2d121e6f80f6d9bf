using System.Linq;

namespace TalraLio.Client.Module.Recorder.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows.Data;
    using TalraLio.Client.Models;

    /// <summary>
    /// Provides appropriate track comments based on the task inserts
    /// </summary>
    public class TaskCommentViewModelToAudioPositionConverter : IValueConverter
    {
        /// <summary>
        /// Converts the specified value.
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
            // Returns an empty list for null or for any other type, so the binding never receives
            // null.
            var result = new List<int>();

            if (value is TaskCommentViewModelCollection taskList)
            {
                // Leaves out Action 3 and any item with a parent, orders by date and then
                // position, and keeps each position once, at its first occurrence in that order.
                result = taskList
                    .Where(x => x.Action != TaskCommentAction.Delete)
                    .Where(x => !x.ParentId.HasValue)
                    .OrderBy(x => x.Date)
                    .ThenBy(x => x.Position)
                    .Select(x => x.Position).Distinct().ToList();
            }

            return result;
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
        /// <exception cref="NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
