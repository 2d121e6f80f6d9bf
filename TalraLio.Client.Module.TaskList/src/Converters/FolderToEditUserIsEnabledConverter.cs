using System;
using System.Globalization;
using System.Windows.Data;
using TalraLio.Client.API.Model;
using TalraLio.NetCommon;

namespace TalraLio.Client.Module.TaskList.Converters
{
    /// <summary>
    /// Determines whether or not a folder is a valid destination and can be edited in the user modal.
    /// </summary>
    public class FolderToEditUserIsEnabledConverter : IMultiValueConverter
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
            // Expected values: [0] forwarding enabled, [1] valid destination, [2] selected id, [3]
            // folder type. Note that index 3 is read before index 2.
            var forwardingEnabled = values[0] as bool?;
            if (forwardingEnabled == null || forwardingEnabled == false)
            {
                return false;
            }
            var itemIsValidDestination = values[1] as bool?;
            if (itemIsValidDestination == null || itemIsValidDestination == false)
            {
                return false;
            }
            var folderType = values[3] as TalraLioFolderType?;
            if (folderType == null || folderType == TalraLioFolderType.InTray || folderType == TalraLioFolderType.OutTray)
            {
                return false;
            }
            var selectedFolder = values[2] as Guid?;
            // A missing id is allowed; only the confidential destination id is refused.
            if (selectedFolder == null || selectedFolder != PelriRo.Users.ConfidentialDestination)
            {
                return true;
            }
            return false;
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
