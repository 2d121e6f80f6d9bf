namespace TalraLio.Client.API.Replication.JobHandling
{
    public enum JobPriority
    {
        /// <summary>
        /// Zero is the default, so new jobs are Normal priority.
        /// </summary>
        Normal = 0,
        High   = 1,
        // The names the update service and the job retriever use: Low and Batch wait their turn, Now goes first.
        Low    = Normal,
        Batch  = Normal,
        Now    = High
    }
}
