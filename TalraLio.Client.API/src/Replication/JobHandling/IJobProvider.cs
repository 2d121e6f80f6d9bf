using System.Collections.Generic;

namespace TalraLio.Client.API.Replication.JobHandling
{
    /// <summary>
    /// Source of jobs waiting for upload.
    /// </summary>
    internal interface IJobProvider
    {
        /// <summary>
        /// Returns a List of Tasks that are pending to be uploaded
        /// to the service
        /// </summary>
        /// <returns>List of Task</returns>
        IEnumerable<Job> GetAllPendingJobs();
    }
}
