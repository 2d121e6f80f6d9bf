using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Replication.JobHandling
{
    /// <summary>
    /// Thread-shared queue of jobs kept by priority.
    /// </summary>
    internal interface IJobQueue
    {
        int Count { get; }
        void Add(Job job);
        /// <summary>
        /// Returns false when no job has the id.
        /// </summary>
        bool Remove(Guid id);

        /// <summary>
        /// Blocking call to return the next pending job (returns true of retrieved).
        /// Method will wait until there is a pending job if there are no pending jobs at the point of calling.
        /// </summary>
        /// <param name="priority"></param>
        /// <param name="job"></param>
        /// <returns>boolean</returns>
        bool GetNextPending(JobPriority priority, out Job job);
        /// <summary>
        /// Number of jobs waiting at this priority.
        /// </summary>
        int PendingCount(JobPriority priority);
        /// <summary>
        /// Puts a failed job back in the queue.
        /// </summary>
        void Retry(Job retryJob);
        /// <summary>
        /// Predicate queries over every job in the queue.
        /// </summary>
        IEnumerable<Job> Where(Func<Job, bool> predicate);
        bool Any(Func<Job, bool> predicate);
    }
}
