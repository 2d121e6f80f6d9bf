namespace TalraLio.Services.Common.Model.TimeCapture
{
    /// <summary>
    /// Enumeration of job schedule status.
    /// </summary>
    public enum JobScheduleStatus : byte
    {
        /// <summary>
        /// Job scheduler is awaiting the next scheduled run date of a job.
        /// </summary>
        Idle = 0,

        /// <summary>
        /// Job scheduler job is running.
        /// </summary>
        Running = 1,

        /// <summary>
        /// Job scheduler job has failed.
        /// </summary>
        Failed = 2
    }
}
