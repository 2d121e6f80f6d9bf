namespace TalraLio.Rest.Client.Tasks.Models.Form
{
    /// <summary>
    /// Provides information about the fields attached to the custom control.
    /// </summary>
    public class CustomControlField
    {
        /// <summary>
        /// The name of the custom control.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Indicates whether the field is required to have a value.
        /// </summary>
        public bool IsRequired { get; set; }
    }
}
