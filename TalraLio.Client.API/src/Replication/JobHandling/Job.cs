using System;
using System.Threading;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Replication.JobHandling
{
    /// <summary>
    /// A unit of replication work for one cached entity (the job's Id is the entity's id), queued by
    /// priority and handed to a job processor through <see cref="Accept"/> (double dispatch).
    /// </summary>
    internal abstract class Job
    {
        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();

        public Guid Id { get; set; }

        public JobPriority Priority { get; set; }

        public JobStatus Status { get; set; } = JobStatus.Pending;

        /// <summary>How many times the job has been tried (see JobRetryPolicy).</summary>
        public int AttemptCount { get; set; }

        /// <summary>Signalled by <see cref="Cancel"/>; processors check it between upload steps.</summary>
        public CancellationToken CancellationToken => _cancellation.Token;

        public void Cancel()
        {
            _cancellation.Cancel();
        }

        public abstract void Accept(IJobProcessor processor);
    }

    /// <summary>A job whose entity is a committable cached model of type <typeparamref name="T"/>.</summary>
    internal abstract class Job<T> : Job where T : class, IModel, ICommittable
    {
    }
}
