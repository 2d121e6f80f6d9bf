/*
 * Returns the collection of job retrievers to query for pending jobs.
 */
using System.Collections.Generic;

namespace TalraLio.Client.API.Replication.JobHandling
{
    internal interface IJobRetriverFactory
    {
        IEnumerable<IJobRetriever> GetRetrievers();
    }
}
