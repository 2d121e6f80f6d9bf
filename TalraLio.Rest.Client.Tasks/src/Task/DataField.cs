namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// Contains the information about the data field structure, values, and version.
    /// </summary>
    public class DataField
    {
        /// <summary>
        /// Name of the data field.
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// Current value of the data field.
        /// </summary>
        public object FieldValue { get; set; }
    }
}
