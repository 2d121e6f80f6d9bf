using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Services.Interfaces
{
    using Model;
    using Replication.JobHandling;

    /// <summary>
    /// Internal job queue that sends updates. Register must be called with a session first; Process
    /// runs the queue and Shutdown stops it.
    /// </summary>
    internal interface IUpdateService : IClientService
    {
        void Register(ISession session);

        void Process();

        void Shutdown();

        /// <summary>
        /// Returns whether the job could be cancelled.
        /// </summary>
        bool CancelUpdate(Guid jobId);

        /// <summary>
        /// Checks by job id. ITaskService.HasPendingUpdate checks by task id.
        /// </summary>
        bool HasPendingUpdate(Guid jobId);
        
        /// <summary>
        /// Commits the specified task.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="jobType">Type of the job.</param>
        /// <exception cref="System.ArgumentNullException">task
        /// or
        /// task.Id must be specified</exception>
        void CommitTask(Task task, TaskJobType jobType);

        /// <summary>
        /// Commits the tasks.
        /// </summary>
        /// <param name="tasks">The tasks.</param>
        /// <param name="jobType">Type of the job.</param>
        /// <exception cref="System.ArgumentNullException">tasks
        /// or
        /// task.Id must be specified
        /// or
        /// The task collection must contain at least one task</exception>
        void CommitTasks(IEnumerable<Task> tasks, TaskJobType jobType);
    }
}
