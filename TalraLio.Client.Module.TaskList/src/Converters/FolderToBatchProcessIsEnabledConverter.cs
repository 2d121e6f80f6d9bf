using System;
using System.Globalization;
using System.Windows.Data;
using TalraLio.Client.API.Model;
using TalraLio.NetCommon;

namespace TalraLio.Client.Module.TaskList.Converters
{
    /// <summary>
    /// Determines whether or not a folder is capable of using batch process.
    /// </summary>
    public class FolderToBatchProcessIsEnabledConverter : IMultiValueConverter
    {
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
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expected values: [0] selected folder id, [1] folder type, [2] item count, [3] show
            // tasks, [4] task forwarding. A value of the wrong type becomes null and disables the
            // action.
            var result = true;
            var selectedFolder = values[0] as Guid?;
            var currentFolderType = values[1] as TalraLioFolderType?;
            var itemCount = values[2] as int?;
            var showTasks = values[3] as bool?;
            var taskForwardingEnabled = values[4] as bool?;

            // The Secretaries folder and disabled forwarding rule out batch processing whatever
            // the folder type.
            if (selectedFolder == null ||
                selectedFolder == PelriRo.Folders.Secretaries ||
                taskForwardingEnabled == null ||
                taskForwardingEnabled == false)
            {
                result = false;
            }

            if (result)
            {
                if (showTasks == null || currentFolderType == null ||
                    currentFolderType == TalraLioFolderType.Done ||
                    currentFolderType == TalraLioFolderType.Searching ||
                    currentFolderType == TalraLioFolderType.Wastebasket)
                {
                    result = false;
                }
                else if (currentFolderType == TalraLioFolderType.Inbox || currentFolderType == TalraLioFolderType.Project)
                {
                    result = (bool)showTasks;
                }

                if (result)
                {
                    // Even an allowed folder is disabled when it is empty, so a count of 0 gives
                    // false.
                    result = (itemCount != null && itemCount > 0);
                }
            }

            return result;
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
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
