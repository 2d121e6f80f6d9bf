using System;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Replication.JobHandling
{
    /// <summary>
    /// Raised with the exception when a job fails.
    /// </summary>
    public delegate void OnError(Exception ex);

    /// <summary>
    /// Queues replication jobs and controls the worker that runs them.
    /// </summary>
    internal interface IJobManager
    {
        event OnError OnError;

        void AddJob<T>(Job<T> job) where T : class, IModel, ICommittable;
        bool CancelJob(Guid jobId);
        bool DoesJobExist(Guid jobId);
        /// <summary>
        /// Wakes the worker so it checks for pending jobs.
        /// </summary>
        void Signal();
        
        /// <summary>
        /// Disposes any allocated resources, mainly due to unmanaged resource.
        /// </summary>
        void Shutdown();
        /// <summary>
        /// Suspends processing without releasing resources.
        /// </summary>
        void Pause();
    }
}
