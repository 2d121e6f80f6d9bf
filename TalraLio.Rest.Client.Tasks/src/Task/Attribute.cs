namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// Contains file's display name.
    /// </summary>
    public class Attribute
    {
        /// <summary>
        /// Name of the attribute.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Value of the attribute.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Type of the attribute.
        /// </summary>
        public ValueType ValueType { get; set; }
    }
}
