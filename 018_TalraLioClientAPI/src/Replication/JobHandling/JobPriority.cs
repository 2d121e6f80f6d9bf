namespace TalraLio.Client.API.Replication.JobHandling
{
    public enum JobPriority
    {
        /// <summary>
        /// Zero is the default, so new jobs are Normal priority.
        /// </summary>
        Normal = 0,
        High   = 1
    }
}
