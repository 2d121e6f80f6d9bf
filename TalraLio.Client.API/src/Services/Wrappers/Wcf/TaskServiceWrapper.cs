/*
 * Implements the task service wrapper over a hub service from the provider, which supplies a fresh
 * instance on each call. Each operation forwards its arguments to the matching hub call and, where
 * a task comes back, maps the service-side v2 Task to the client model through the Map extension.
 * Several methods take an eTag parameter that this implementation never uses.
 */
namespace TalraLio.Client.API.Services.Wrappers.Wcf
{
    using TalraLio.Client.API.Configuration;
    using TalraLio.Services.Common.Model;
    using TalraLio.Services.Common.Model.Search;
    using TalraLio.Services.Common.Model.Search.Configuration;
    using M = Data.Model;
    using provider = Services.Providers;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TalraLio.Client.API.Mapping;
    using Task = TalraLio.Services.Common.Model.v2.Task;

    public class TaskServiceWrapper : ITaskServiceWrapper
    {
        private readonly provider.IHubServiceProvider _hubServiceProvider;

        public TaskServiceWrapper(provider.IHubServiceProvider hubServiceProvider)
        {
            _hubServiceProvider = hubServiceProvider;
        }

        public M.Task Create(TaskCreationParams parameters)
        {
            if (null == parameters)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            // Only Create checks its argument; the other methods pass values straight to the hub
            // service.
            Task serviceTask = _hubServiceProvider.GetInstance().Create(parameters);

            return serviceTask.Map<Task, M.Task>();
        }

        public M.Task Lock(Guid taskId)
        {
            // Unlike GetById, Preview and TransitionStep, Lock and Unlock map the result without a
            // null check.
            Task serviceTask = _hubServiceProvider.GetInstance().Lock(taskId);

            return serviceTask.Map<Task, M.Task>();
        }

        public M.Task Unlock(Guid taskId)
        {

            Task serviceTask = _hubServiceProvider.GetInstance().Unlock(taskId);

            return serviceTask.Map<Task, M.Task>();
        }

        public M.Task GetById(Guid taskId)
        {
            Task serviceTask = _hubServiceProvider.GetInstance().GetTask(taskId);

            // A null result from the hub means the task was not found, and it is returned as null
            // rather than mapped.
            return serviceTask == null ? null : serviceTask.Map<Task, M.Task>();
        }

        public M.Task Preview(Guid taskId, int locale)
        {
            Task serviceTask = _hubServiceProvider.GetInstance().Preview(taskId, locale);

            return serviceTask == null ? null : serviceTask.Map<Task, M.Task>();
        }

        public M.Task TransitionStep(Guid taskGuid, Guid workflowGuid, Guid stepGuid, Guid optionId, string eTag)
        {
            // The hub call is made with null where the eTag would go, so the eTag given here is
            // not sent.
            Task serviceTask = _hubServiceProvider.GetInstance().SelectOption(taskGuid, workflowGuid, stepGuid, optionId, null);

            return serviceTask == null ? null : serviceTask.Map<Task, M.Task>();
        }

        public string Recall(Services.Models.TaskRecallRequest recallRequest)
        {
            Guid reCallTaskId = recallRequest.TaskId;
            // Recalls a single task by wrapping its id in a one-element array.
            _hubServiceProvider.GetInstance().RecallTasks(new[] { reCallTaskId });
            return null;
        }

        public Guid Split(Guid taskId, TaskSplitInfo splitInfo, ref string eTag)
        {
            return _hubServiceProvider.GetInstance().SplitTask(taskId, splitInfo);
        }

        public bool CancelSplit(Guid taskId, string eTag)
        {
            return _hubServiceProvider.GetInstance().CancelSplitTask(taskId);
        }

        public M.Task GetArchived(Guid taskId, int? locale)
        {
            // Archived tasks are reached through a search filtered on the task id, not through
            // GetTask.
            var searchPredicate =
                Search<TaskSearch>.Where(x => x.Id == taskId);

            // IncludeArchivedTasks lets archived rows match, and the flags ask for the state token
            // plus form, task, priority and ad type names along with the task.
            var searchParams = new TaskSearchParams(1, 1, searchPredicate)
            {
                IncludeArchivedTasks = true,
                Options = TaskSearchFlags.ExcludeInitialState
                          | TaskSearchFlags.IncludeStateToken
                          | TaskSearchFlags.IncludeFormNames
                          | TaskSearchFlags.IncludeTaskNames
                          | TaskSearchFlags.IncludePriorityValues
                          | TaskSearchFlags.IncludeAdTypeValues
            };

            // A null locale is passed on as is.
            searchParams.Locale = locale;

            // The count returned through the out parameter is discarded, and FirstOrDefault gives
            // null when nothing matched.
            Task archivedTask =
                _hubServiceProvider.GetInstance()
                    .GetTasks(searchParams, out _)
                    .FirstOrDefault();

            if (archivedTask == null)
            {
                return null;
            }

            return archivedTask.Map<Task, M.Task>();
        }

        public void CopyTask(List<Guid> taskIds, Guid destinationFolderId)
        {
            // Copying adds the destination folder to each listed task via AddDestination.
            _hubServiceProvider.GetInstance().AddDestination(taskIds, destinationFolderId);
        }

        public bool Merge(Guid taskId, TaskMergeInfo taskMergeInfo, ref string eTag)
        {

            return _hubServiceProvider.GetInstance().MergeTask(taskId, taskMergeInfo);
        }        
    }
}
