using System.Globalization;
using System.Windows.Data;
using TalraLio.NetCommon;
using Resources = TalraLio.Client.Module.TaskList.Properties.Resources;

namespace TalraLio.Client.Module.TaskList.Converters
{
    /// <summary>
    /// Converts one or more UserType enums and the corresponding values into a text value describing
    /// the relationship between an author and secretaries or vice versa.
    /// </summary>
    public class UserTypeToRelationshipsConverter : IMultiValueConverter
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
        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            // Expected values: [0] user type as int, [1] assign, [2] all, [3] instructions. If any
            // is missing or mistyped, the result is null.
            var userType = values[0] as int?;
            var isAssign = values[1] as bool?;
            var isAll = values[2] as bool?;
            var isInstructions = values[3] as bool?;            
            
            if (userType == null || isAssign == null || isAll == null || isInstructions == null)
            {
               return null;
            }            
            
            // Users without the User flag see author instructions, and those with it see secretary
            // instructions.
            if (isInstructions == true && !((TalraLioUserType)userType.Value).HasFlag(TalraLioUserType.User))
            {
                return Resources.AssignAuthorsInstructions;
            }
            
            if (isInstructions == true)
            {
                return Resources.AssignSecretariesInstructions;
            }

            // A User is paired with secretaries and anyone else with authors.
            var display = ((TalraLioUserType)userType.Value).HasFlag(TalraLioUserType.User) ? Resources.Secretaries : Resources.Authors;
            
            if (isAssign == true)
            {
                return $"{Resources.Assign} {display}";
            }
            
            // Only the "All" and "Assigned" headings are uppercased, using the current culture.
            // The "Assign" text keeps its resource casing.
            return (isAll == true ? $"{Resources.All} {display}" : $"{Resources.Assigned} {display}").ToUpper();                        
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
        /// <exception cref="System.NotImplementedException">This method isn't implemented.</exception>
        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
