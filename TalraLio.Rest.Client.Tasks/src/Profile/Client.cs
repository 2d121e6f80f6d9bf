namespace TalraLio.Rest.Client.Tasks.Models.Profile
{
    /// <summary>
    /// Client information
    /// </summary>
    public class Client
    {
        /// <summary>
        /// Identifier of the client.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Value of the client.
        /// </summary>
        public string Value { get; set; }
    }
}
