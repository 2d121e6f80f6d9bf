/*
 * Yields pending jobs; IJobRetriverFactory supplies the set of retrievers.
 */
using System.Collections.Generic;

namespace TalraLio.Client.API.Replication.JobHandling
{
    internal interface IJobRetriever
    {
        IEnumerable<Job> GetPendingJobs();
    }
}
