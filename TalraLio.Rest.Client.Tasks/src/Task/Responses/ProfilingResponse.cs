namespace TalraLio.Rest.Client.Tasks.Models.Task.Responses
{
    /// <summary>
    /// Profiling data for a voice task.
    /// </summary>
    public class ProfilingResponse
    {
        /// <summary>
        /// Client name
        /// </summary>
        public string ClientName { get; set; }

        /// <summary>
        /// Matter name
        /// </summary>
        public string MatterName { get; set; }
    }
}
