/*
 * Resolves a task from its string id. It looks in the task cache first and asks the task service
 * only on a cache miss.
 */
namespace TalraLio.Module.Tasks.Providers
{
    using System;
    using Client.API;
    using Client.API.Model;
    using Client.API.Services.Interfaces;
    using Core;
    using Interfaces;
    using NetCommon;
    using Task = TalraLio.Client.API.Model.Task;

    internal class TaskProvider : ITaskProvider
    {
        private readonly ITaskService _taskService;
        private readonly ITaskCache _taskCache;

        public TaskProvider(ISession session, ITaskCache taskCache)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            this._taskCache = taskCache ?? throw new ArgumentNullException(nameof(taskCache));
            this._taskService = session.GetService<ITaskService>();
        }

        /// <summary>
        /// Throws ArgumentException for an id that is not a GUID, and ApiException with
        /// ErrorCode.MediaFileDoesNotExist when neither the cache nor the service returns a task,
        /// so callers never receive null.
        /// </summary>
        public Task GetTask(string taskId)
        {
            if (!Guid.TryParse(taskId, out var taskGuid))
            {
                throw new ArgumentException($"Task id '{taskId}' is not a valid guid.");
            }

            // A task fetched from the service is not written back into the cache here.
            var task = this._taskCache.Get(taskGuid) ?? this._taskService.GetById(taskGuid);

            if (task == null)
            {
                throw new ApiException(ErrorCode.MediaFileDoesNotExist, $"Task not found '{taskGuid}'.");
            }

            return task;
        }
    }
}
