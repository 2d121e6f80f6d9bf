using System;
using System.Windows;
using System.Windows.Data;
using TalraLio.Client.API.Model;
using TalraLio.NetCommon;

namespace TalraLio.Client.Module.TaskList.Converters
{
    /// <summary>
    /// Determines whether or not the folder is capable of sending a delegated-view task using batch process.
    /// </summary>
    public class FolderToBatchProcessVisibilityConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        /// <summary>
        /// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates the values from source bindings to the binding target.
        /// </summary>
        /// <param name="values">The source data being passed to the target.</param>
        /// <param name="targetType">The <see cref="T:System.Type" /> of data expected by the target dependency property.</param>
        /// <param name="parameter">An optional parameter to be used in the converter logic.</param>
        /// <param name="culture">The culture of the conversion.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Expected values: [0] show tasks, [1] folder type, [2] item count.
            var showTasks = values[0] as bool?;
            var currentFolderType = values[1] as TalraLioFolderType?;
            var itemCount = values[2] as int?;

            if (showTasks != true || currentFolderType == null ||
                currentFolderType == TalraLioFolderType.Done ||
                currentFolderType == TalraLioFolderType.Searching ||
                currentFolderType == TalraLioFolderType.Wastebasket ||
                currentFolderType == TalraLioFolderType.Secretaries)
            {
                return false;
            }
            // Only Project folders need items. A null count compares as false, so a Project with
            // unknown count is hidden.
            return currentFolderType != TalraLioFolderType.Project || itemCount > 0;
        }

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">An optional parameter to be used in the converter logic.</param>
        /// <param name="culture">The culture of the conversion.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        /// <exception cref="NotImplementedException">This method isn't implemented.</exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
