using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace TalraLio.Client.API.Replication.JobHandling
{
    /// <summary>
    /// The replication jobs waiting to run, shared between the threads that add them and the job
    /// manager's worker. Jobs of a higher priority come out first; jobs of one priority come out in
    /// the order they were added. One job per id: adding a job for an entity that already waits
    /// keeps the waiting one (the processor reads the entity as it is when the job runs).
    /// </summary>
    internal class JobQueue : IJobQueue
    {
        /// <summary>How long <see cref="GetNextPending"/> waits before it gives its caller the chance to stop.</summary>
        private static readonly TimeSpan WaitInterval = TimeSpan.FromMilliseconds(500);

        private readonly object _gate = new object();
        private readonly List<Job> _jobs = new List<Job>();

        public int Count
        {
            get { lock (_gate) return _jobs.Count; }
        }

        public void Add(Job job)
        {
            if (job == null) throw new ArgumentNullException(nameof(job));

            lock (_gate)
            {
                if (_jobs.Any(x => x.Id == job.Id)) return;
                _jobs.Add(job);
                Monitor.PulseAll(_gate);
            }
        }

        public bool Remove(Guid id)
        {
            lock (_gate)
            {
                return _jobs.RemoveAll(x => x.Id == id) > 0;
            }
        }

        /// <summary>
        /// Takes the first pending job of the given priority or higher out of the queue (highest
        /// priority first). Waits while there is none; returns false if none came within the wait
        /// interval, so the caller can check whether it should stop.
        /// </summary>
        public bool GetNextPending(JobPriority priority, out Job job)
        {
            lock (_gate)
            {
                var until = DateTime.UtcNow + WaitInterval;
                while (true)
                {
                    job = _jobs.Where(x => x.Status == JobStatus.Pending && x.Priority >= priority)
                               .OrderByDescending(x => x.Priority)
                               .FirstOrDefault();
                    if (job != null)
                    {
                        _jobs.Remove(job);
                        return true;
                    }

                    var left = until - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(_gate, left))
                    {
                        return false;
                    }
                }
            }
        }

        public int PendingCount(JobPriority priority)
        {
            lock (_gate)
            {
                return _jobs.Count(x => x.Status == JobStatus.Pending && x.Priority == priority);
            }
        }

        /// <summary>Counts the attempt and puts the job back, waiting again (pending).</summary>
        public void Retry(Job retryJob)
        {
            if (retryJob == null) throw new ArgumentNullException(nameof(retryJob));

            retryJob.AttemptCount++;
            retryJob.Status = JobStatus.Pending;
            Add(retryJob);
        }

        public IEnumerable<Job> Where(Func<Job, bool> predicate)
        {
            lock (_gate)
            {
                return _jobs.Where(predicate).ToList();
            }
        }

        public bool Any(Func<Job, bool> predicate)
        {
            lock (_gate)
            {
                return _jobs.Any(predicate);
            }
        }
    }
}
