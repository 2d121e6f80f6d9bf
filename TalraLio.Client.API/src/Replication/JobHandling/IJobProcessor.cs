namespace TalraLio.Client.API.Replication.JobHandling
{
    /// <summary>
    /// Runs one job and reports whether it should be retried.
    /// </summary>
    internal interface IJobProcessor
    {
        /// <summary>
        /// Handle processing sending and receiving of Jobs
        /// </summary>
        /// <param name="job"></param>
        void Process(UpdateTaskJob job);

        /// <summary>
        /// Set after Process when the job should be queued again.
        /// </summary>
        bool Retry { get; }
    }
}
