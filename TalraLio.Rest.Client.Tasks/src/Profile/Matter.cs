namespace TalraLio.Rest.Client.Tasks.Models.Profile
{
    /// <summary>
    /// Matter Information.
    /// </summary>
    public class Matter
    {
        /// <summary>
        /// Identifier of the matter.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Value of the matter.
        /// </summary>
        public string Value { get; set; }
    }
}
