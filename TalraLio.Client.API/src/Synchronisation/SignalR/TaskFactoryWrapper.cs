/*
 * Puts a supplied TaskFactory behind ITaskFactoryWrapper. StartNew passes the action and creation
 * options straight to that factory and returns its task.
 */
using System;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Synchronisation.SignalR
{
    using Task = System.Threading.Tasks.Task;
    internal class TaskFactoryWrapper : ITaskFactoryWrapper
    {
        private readonly TaskFactory _taskFactory;

        /// <summary>
        /// A null factory is rejected here, so StartNew never runs against a missing factory.
        /// </summary>
        public TaskFactoryWrapper(TaskFactory taskFactory) { _taskFactory = taskFactory ?? throw new ArgumentNullException(nameof(taskFactory)); }

        public Task StartNew(Action action, TaskCreationOptions creationOptions) =>
            _taskFactory.StartNew(action, creationOptions);
    }
}
