/*
 * Gathers pending replication jobs into a new list; its only source is the task job retriever,
 * whose results are copied in order.
 */
using System.Collections.Generic;

namespace TalraLio.Client.API.Replication.JobHandling
{
    internal class JobProvider : IJobProvider
    {
        private readonly IJobRetriever _taskJobRetriever;

        public JobProvider(IJobRetriever taskJobRetriever)
        {
            _taskJobRetriever = taskJobRetriever;
        }

        public IEnumerable<Job> GetAllPendingJobs()
        {
            var jobs = new List<Job>();

            jobs.AddRange(_taskJobRetriever.GetPendingJobs());

            return jobs;
        }
    }
}
