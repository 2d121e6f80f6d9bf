/*
 * Exposes task operations to API callers by delegating to a task worker, an update service and
 * several lookup workers, and turns data-layer notifications into public task events. Most public
 * methods share one error pattern: an ApiException is logged and rethrown, and any other exception
 * is converted with ToApiException. Operations that need the server call VerifyOnline first.
 * Delete, Recall, Unlock and AddDestination refuse to run while the update service still holds a
 * queued update for the task. Commits and retries go through the update service as Update jobs.
 * The constructor subscribes to model events, and each handler converts data tasks through the
 * update processor before raising the matching event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using TalraLio.Api.Sync.Contracts.ErrorCodes;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Common;
using TalraLio.Client.API.Common.Events;
using TalraLio.Client.API.Common.Logging;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Mapping;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Model.Deadline;
using TalraLio.Client.API.Replication.JobHandling;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Processors;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.NetCommon;
using TalraLio.Services.Common.Model;
using TalraLio.Services.Common.Model.Search;
using TalraLio.Client.API.Model.Profiling;
using Task = TalraLio.Client.API.Model.Task;
using WorkType = TalraLio.Client.API.Model.Profiling.WorkType;

namespace TalraLio.Client.API.Services
{
    internal partial class TaskService : BaseService<Data.Model.Task, Model.Task>, ITaskService
    {
        /// <summary>
        /// Converts data-layer task changes into Model.Task collections before they are passed to
        /// subscribers of the added, updated, sent, attachment and deleted events.
        /// </summary>
        private readonly ITasksUpdateProcessor _tasksUpdateProcessor;
        private readonly ILogger _logger;
        /// <summary>
        /// Performs most task operations; the same instance is also handed to the base class in the
        /// constructor.
        /// </summary>
        private readonly Workers.Interfaces.ITaskWorker _taskWorker;
        /// <summary>
        /// Holds queued task commits; its HasPendingUpdate answer is what blocks delete, recall,
        /// unlock and destination changes.
        /// </summary>
        private readonly IUpdateService _updateService;
        private readonly ISessionInfo _sessionInfo;
        private readonly IWorkDataWorker _workDataWorker;
        private readonly IPriorityWorker _priorityWorker;
        private readonly IUserRightService _userRightService;
        /// <summary>
        /// Its VerifyOnline call guards every operation here that must reach the server.
        /// </summary>
        private readonly IServerConnectivityChecker _serverConnectivityChecker;

        /// <summary>
        /// Raised only for auxiliary files that carry AuxFileData, from OnFileUploadFailure.
        /// </summary>
        public event AttachmentUploadErrorHandler AttachmentUploadErrors;
        public event TaskUpdatedHandler TasksUpdated;
        public event TaskAddedHandler TasksAdded;
        public event TaskDeletedHandler TasksDeleted;
        public event TaskUpdateErrorHandler TaskUpdateErrors;
        /// <summary>
        /// Raised synchronously from the commit notification, unlike the added, updated and deleted
        /// events, which go through FireAsync.
        /// </summary>
        public event TaskCommittedHandler TaskCommitted;
        public event TasksSentHandler TasksSent;
        /// <summary>
        /// Raised only by Commit, when the session is not active and the committed task is in the
        /// Send state.
        /// </summary>
        public event TaskSentOfflineHandler TaskSentOffline;
        public event TaskSplitHandler TaskSplit;
        public event TaskMergeHandler TaskMerge;
        /// <summary>
        /// Raised only for tasks the current user keeps locked and open while their auxiliary file
        /// timestamp moves forward.
        /// </summary>
        public event NewAttachmentsOnLockedTaskHandler NewAttachmentsOnLockedTask;
        public event FileUploadErrorHandler FileUploadErrors;

        /// <summary>
        /// The task worker is passed to the base constructor and also kept here, so base queries
        /// and the task methods use the same worker.
        /// </summary>
        public TaskService(ILogger logger, INotificationService notificationService, IUserRightService userRightService,
            ITasksUpdateProcessor tasksUpdateProcessor,
            Workers.Interfaces.ITaskWorker taskWorker, IUpdateService updateService, System.Threading.Tasks.TaskFactory taskFactory, ISessionInfo sessionInfo,
            IWorkDataWorker workDataWorker, IPriorityWorker priorityWorker, IServerConnectivityChecker serverConnectivityChecker)
            : base(taskWorker, taskFactory)
        {
            _tasksUpdateProcessor = tasksUpdateProcessor;
            _taskWorker = taskWorker;
            _logger = logger;
            _updateService = updateService;
            _sessionInfo = sessionInfo;
            _workDataWorker = workDataWorker;
            _priorityWorker = priorityWorker;
            _serverConnectivityChecker = serverConnectivityChecker;
            // Gives the worker the same session this service uses for user and online checks.
            _taskWorker.SessionInfo = sessionInfo;
            _userRightService = userRightService;
            // Subscribes last, after every field is assigned, because the handlers read
            // _tasksUpdateProcessor and _sessionInfo and would fail on a notification arriving
            // earlier.
            Subscribe(notificationService);
        }

        public Task SynchronousCreate(TaskType type, ITaskParameters parameters)
        {
            // Runs before the try block, so whatever VerifyOnline throws reaches the caller
            // without being logged or converted here.
            _serverConnectivityChecker.VerifyOnline();
            try
            {
                return _taskWorker.SynchronousCreate(type, parameters);
            }
            catch (ApiException apiException)
            {
                _logger.Error(apiException, "Failed to create task");
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException("Failed to create task", _logger);
            }
        }

        /// <summary>
        /// Builds the option set for the effective user, then passes the first non-custom workflow
        /// and the first default priority to the worker. Because GetTaskOptions sorts workflows by
        /// SortOrder and priorities by Order, "first" means the lowest of each. For example, with
        /// workflows sorted as [custom, A, B], A is chosen. If the only workflow is the custom one,
        /// or no priority is marked default, null is passed for that value.
        /// </summary>
        public Task Create(TaskType type, ITaskParameters parameters = null)
        {
            try
            {
                // If task is being created on behalf of a destination, then use that user to look up the task options.
                var userId = _sessionInfo.UserInfo.UserId;
                if (parameters?.CreateOnBehalfOf != null)
                {
                    userId = parameters.CreateOnBehalfOf.Value;
                }

                // Throws DefaultWorkflow or DefaultPriority when the user has no workflows or no
                // priorities at all; the catch below logs these and rethrows them.
                var options = GetTaskOptions(type, userId);
                
                // Ignore custom workflow selection
                var defaultWorkflow = options.Workflows.FirstOrDefault(x => x.Id != WellKnownGuids.CustomDestinationWorkflow);

                // Only the first default priority is selected
                var defaultPriority = options.Priorities.FirstOrDefault(x => x.IsDefault);

                return _taskWorker.Create(type, defaultWorkflow, defaultPriority, parameters);
            }
            catch (ApiException apiException)
            {
                _logger.Error(apiException, "Failed to create task");
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException("Failed to create task", _logger);
            }
        }

        public void Commit(Task task)
        {
            try
            {
                // The commit is queued first. If it throws, the offline event below is never
                // raised.
                _updateService.CommitTask(task, TaskJobType.Update);
                // Online() is true only when the session state is Active. A task sent while the
                // session is in any other state is reported to TaskSentOffline so the client can
                // show it as queued.
                if (!Online() && task.Status.Id == PelriRo.DictationState.Send)
                {
                    TaskSentOffline?.Invoke(this, task);
                }
            }
            catch (ApiException apiException)
            {
                _logger.Error(apiException, $"Failed to commit task {task.Id}");
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException($"Failed to commit task {task.Id}", _logger);
            }
        }

        public void CommitTasks(IEnumerable<Task> tasks)
        {
            try
            {
                // All tasks go to the update service in one call. On failure the log message
                // enumerates tasks again to list their ids.
                _updateService.CommitTasks(tasks, TaskJobType.Update);
            }
            catch (ApiException apiException)
            {
                _logger.Error(apiException, $"Failed to commit tasks {string.Join(", ", tasks.Select(x => x.Id))}");
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException($"Failed to commit tasks {string.Join(", ", tasks.Select(x => x.Id))}", _logger);
            }
        }

        public Task Retrieve(Guid taskId)
        {
            try
            {
                return _taskWorker.Retrieve(taskId);
            }
            catch (ApiException apiException)
            {
                _logger.Error(apiException, $"Failed to retrieve task {taskId}");
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException($"Failed to retrieve task {taskId}", _logger);
            }
        }

        public void Update(Task task)
        {
            // Checked outside the try, so the caller gets a plain ArgumentNullException rather
            // than a converted ApiException.
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task));
            }

            try
            {
                _taskWorker.Update(task);
            }
            catch (ApiException apiException)
            {
                _logger.Error(apiException, $"Failed to update task {task.Id}");
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException($"Failed to update task {task.Id}", _logger);
            }
        }

        public Task Delete(Guid taskId)
        {
            // This check and the pending-update check below run outside the try, so these
            // exceptions are neither logged nor converted.
            if (taskId == Guid.Empty)
            {
                throw new ArgumentException(nameof(taskId));
            }

            // A task with a queued commit cannot be deleted until that update has been processed.
            if (_updateService.HasPendingUpdate(taskId))
            {
                throw new ApiException(ErrorCode.Errors.TaskHasPendingUpdate);
            }

            try
            {
                return _taskWorker.Delete(taskId);
            }
            catch (ApiException apiException)
            {
                _logger.Error(apiException, $"Failed to delete task {taskId}");
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException($"Failed to delete task {taskId}", _logger);
            }
        }

        public void Cancel(Task task)
        {
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task));
            }

            try
            {
                _taskWorker.Cancel(task);
            }
            catch (ApiException apiException)
            {
                _logger.Error(apiException, $"Failed to cancel task {task.Id}");
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException($"Failed to cancel task {task.Id}", _logger);
            }
        }

        /// <summary>
        /// The worker returns the retried task, which is then queued as an Update job, so a retry
        /// travels the same path as Commit.
        /// </summary>
        public void Retry(Guid taskId)
        {
            if (taskId == Guid.Empty)
            {
                throw new ArgumentException(nameof(taskId));
            }

            try
            {
                var retriedTask = _taskWorker.Retry(taskId);
                _updateService.CommitTask(retriedTask, TaskJobType.Update);
            }
            catch (ApiException apiException)
            {
                _logger.Error(apiException, $"Failed to retry task {taskId}");
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException($"Failed to retry task {taskId}", _logger);
            }
        }

        public void RetryAllFailed()
        {
            try
            {
                // A null result from the worker is tolerated. Each returned task is committed in
                // turn, and if one commit throws, the tasks after it are not committed.
                var failedTasks = _taskWorker.RetryAllFailed();
                failedTasks?.ForEach(task =>
                {
                    _updateService.CommitTask(task, TaskJobType.Update);
                });
            }
            catch (ApiException apiException)
            {
                _logger.Error(apiException, $"Failed to retry all failed tasks");
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException("Failed to retry all failed tasks", _logger);
            }
        }

        /// <summary>
        /// Opening first tries to cancel a queued update for the task. A successful cancel means
        /// the task is already locked locally, so the local copy is returned without asking the
        /// server to open it again. Otherwise the worker opens the task. When the server answers
        /// TaskLockedBySomeoneElse, a local copy that is a draft or locked by the current user is
        /// returned instead of failing.
        /// </summary>
        public Task Open(Guid taskId)
        {
             try
             {
                 // Inside the try here, so a non-ApiException from the check is converted and
                 // logged by the last catch.
                 _serverConnectivityChecker.VerifyOnline();
                 if (_updateService.CancelUpdate(taskId))
                 {
                     // task is already locked and ready for playback/edit
                     var task = GetLocalTask(taskId);

                     if (task != null)
                     {
                         return task;
                     }

                     _logger.Error($"Update task job was cancelled, yet no lock was found on the task: {taskId}");
                     // This exception is caught by the ApiException handler below. Its code is not
                     // TaskLockedBySomeoneElse, so it is logged there a second time and rethrown.
                     throw new ApiException(ErrorCode.Errors.OpenTaskFailure);
                 }

                 return _taskWorker.Open(taskId);
             }
             catch (ApiException e)
             {
                 // GetLocalTask returns a task only if it is a draft or locked by the current
                 // session user. Any other case falls through to logging and rethrowing the
                 // original error.
                 if (e.ErrorCode == ErrorCode.Errors.TaskLockedBySomeoneElse)
                 {
                     var task = GetLocalTask(taskId);
                     if (task != null)
                     {
                         return task;
                     }
                 }

                 _logger.Error(e, $"Failed to open task {taskId}");
                 throw;
             }
             catch (Exception ex)
             {
                 throw ex.ToApiException($"Failed to open task {taskId}", _logger);
             }
        }

        public Task GetTask(Guid taskId)
        {
            try
            {
                _serverConnectivityChecker.VerifyOnline();
                return _taskWorker.GetTask(taskId);
            }
            catch (ApiException apiException)
            {
                _logger.Error(apiException, $"Failed to get task {taskId}");
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException($"Failed to get task {taskId}", _logger);
            }
        }

        /// <summary>
        /// The locale is passed through unchanged to the worker.
        /// </summary>
        public Task Preview(Guid taskId, int locale)
        {
            try
            {
                _serverConnectivityChecker.VerifyOnline();
                return _taskWorker.Preview(taskId, locale);
            }
            catch (ApiException apiException)
            {
                _logger.Error(apiException, $"Failed to preview task {taskId}");
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException($"Failed to preview task {taskId}", _logger);
            }
        }

        public void Recall(Task task)
        {
            // Read before the try block, so a null task gives a NullReferenceException that is not
            // logged or converted. Only ApiException is caught below, so other exceptions reach
            // the caller unchanged.
            var taskId = task.Id;
            if (_updateService.HasPendingUpdate(taskId))
            {
                throw new ApiException(ErrorCode.Errors.TaskHasPendingUpdate);
            }

            try
            {

                _taskWorker.Recall(task);
            }
            catch (ApiException apiException)
            {
                // The log identifies the task by Title, not Id.
                _logger.Error(apiException, $"Failed to recall task {task.Title}");
                throw;
            }
        }

        public void Unlock(Guid taskId)
        {
            // Checked outside the try, so the TaskHasPendingUpdate error is not logged here.
            if (_updateService.HasPendingUpdate(taskId))
            {
                throw new ApiException(ErrorCode.Errors.TaskHasPendingUpdate);
            }

            try
            {
                _taskWorker.Unlock(taskId);
            }
            catch (ApiException apiException)
            {
                _logger.Error(apiException, $"Failed to unlock task {taskId}");
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException($"Failed to unlock task {taskId}", _logger);
            }
        }

        /// <summary>
        /// The four read methods below have no connectivity check or error wrapping. Worker
        /// exceptions reach the caller directly.
        /// </summary>
        public ICollection<Model.Task> GetTasksInFolder(Guid folderId)
        {
            return _taskWorker.RetrieveTasksInFolder(folderId);
        }

        public ICollection<Model.Task> GetTasksInFolderByState(Guid folderId, Guid dictationState)
        {
            return _taskWorker.RetrieveTasksInFolderByState(folderId, dictationState);
        }

        public ICollection<Model.Task> GetTasks(IQueryable<Guid> taskIds)
        {
            return _taskWorker.RetrieveByIds(taskIds);
        }

        /// <summary>
        /// The only read method in this group that requires the server, via the check below. The
        /// total count comes back through the out parameter.
        /// </summary>
        public ICollection<Model.Task> GetTasks(TaskSearchParams searchParams, out int total, bool useConverter = false)
        {
            _serverConnectivityChecker.VerifyOnline();
            // Always calls the server to get the tasks
           return _taskWorker.GetTasks(searchParams, out total, useConverter);
        }

        /// <summary>
        /// No online check and no error wrapping; the locale may be null and is passed through to
        /// the worker.
        /// </summary>
        public Model.Task GetArchivedTask(Guid taskId, int? locale)
        {
            return _taskWorker.GetArchivedTask(taskId, locale);
        }

        /// <summary>
        /// An archived task gets options made only from its own workflow, work type and priority,
        /// without reading the user's work data. Other tasks are filtered through the private
        /// overload with the task's current work type, so that work type stays selectable even if
        /// it has since been disabled.
        /// </summary>
        public TaskOptions GetTaskOptions(Model.Task task, Guid userId)
        {
            if (task.Status.Id == PelriRo.DictationState.Archived)
            {
                // The collection initializers call Add on the collections TaskOptions already
                // holds, so each list ends up with exactly the task's single entry.
                return new TaskOptions()
                {
                    Workflows = { task.Workflow },
                    WorkTypes = { new WorkType() { Name = task.WorkTypeName, Id = task.WorkTypeId } },
                    Priorities = { task.Priority }
                };                
            }

            // Unlike the archived case, this can throw when the user has no workflows or
            // priorities.
            return GetTaskOptions((TaskType)task.TaskType, userId, task.WorkTypeId);
        }

        public TaskOptions GetTaskOptions(TaskType type, Guid userId)
        {
            // With no current work type to preserve, every disabled work type is filtered out.
            return GetTaskOptions(type, userId, null);
        }

        /// <summary>
        /// Moves pending, unlocked tasks into a target folder. The checks run in a fixed order:
        /// arguments, reserved folders, connectivity, locks, user right, state, and pending
        /// updates. Every one of them throws outside the try, so those failures are not logged.
        /// Only ApiException from the worker is caught and logged.
        /// </summary>
        public void AddDestination(IEnumerable<Task> tasks, Guid targetFolderId)
        {
            if (tasks == null)
            {
                throw new ArgumentNullException(nameof(tasks));
            }
            // Materialized once, so every check and the worker call see the same task instances
            // even if the source sequence is lazy.
            var tasksList = tasks.ToList();
            // An empty list, or any null entry, is rejected before any folder or server check.
            if (!tasksList.Any() || tasksList.Exists(x => x == null))
            {
                throw new ArgumentException(nameof(tasks));
            }
            if (targetFolderId == Guid.Empty)
            {
                throw new ArgumentException(nameof(targetFolderId));
            }
            // These fixed folders cannot be targets; a move into any of them is reported as
            // TaskInWorkflow.
            if (targetFolderId == PelriRo.Folders.Secretaries || targetFolderId == PelriRo.Folders.WorkAdmin || targetFolderId == PelriRo.Folders.Deleted || targetFolderId == PelriRo.Folders.Draft ||
                targetFolderId == PelriRo.Folders.Outbox || targetFolderId == PelriRo.Folders.WIP || targetFolderId == PelriRo.Folders.Completed)
            {
                throw new ApiException(ErrorCode.Errors.TaskInWorkflow);
            }
            _serverConnectivityChecker.VerifyOnline();
            if (tasksList.Any(t => t.LockedBy != null))
            {
                throw new ApiException(ErrorCode.Errors.TaskIsLocked);
            }
            if(!_userRightService.UserHasRight(PelriRo.UserRights.DragDropSecs))
            {
                throw new ApiException(ErrorCode.Errors.NoRightToAlterWorkDefinition);
            }
            // Every task must be Pending; one task in another state rejects the whole batch.
            if (tasksList.Any(t => t.Status.Id != PelriRo.DictationState.Pending))
            {
                throw new ApiException(ErrorCode.Errors.InvalidTaskState);
            }
            if (tasksList.Any(t => _updateService.HasPendingUpdate(t.Id)))
            {
                throw new ApiException(ErrorCode.Errors.TaskHasPendingUpdate);
            }

            try
            {
                // Only task ids are sent, as a new list.
                _taskWorker.AddDestination(tasksList.Select(x => x.Id).ToList(), targetFolderId);
            }
            catch (ApiException apiException)
            {
                _logger.Error(apiException, $"Failed to add tasks to destination folder {targetFolderId}");
                throw;
            }
        }

        public void SelectOption(Guid taskId, Guid workflowId, Guid stepId, Guid optionId, string eTag)
        {
            try
            {
                // The eTag is passed through unchanged; the worker decides how it is used.
                _taskWorker.SelectOption(taskId, workflowId, stepId, optionId, eTag);
            }
            catch (ApiException apiException)
            {
                _logger.Error(apiException, "Failed to select option on task.");
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException($"Failed to select option ({optionId}) on task ({taskId})", _logger);
            }
        }

        public bool HasPendingUpdate(Guid taskId)
        {
            return _updateService.HasPendingUpdate(taskId);
        }

        public ICollection<Model.Task> GetTasksRequiringRecovery()
        {
            try
            {
                // Only ApiException is caught; other exceptions from the worker reach the caller
                // unchanged.
                return _taskWorker.GetTasksRequiringRecovery();
            }
            catch (ApiException apiException)
            {
                _logger.Error(apiException, "Failed to get tasks in a crashed state.");
                throw;
            }
        }

        public Guid? Split(Guid taskId, TaskSplitInfo taskSplitInfo, string eTag)
        {
 
             _serverConnectivityChecker.VerifyOnline();
            try
            {
                // The split result is returned only after TaskSplit has been raised, so
                // subscribers are notified before the caller receives the new id.
                var response = _taskWorker.Split(taskId, taskSplitInfo, eTag);
                // please note that the task should be fetched after task is split as the tasks' state changes!
                OnTaskSplit(taskId);
                return response;
            }
            catch (ApiException apiException)
            {
                _logger.Error(apiException, $"Failed to split task - {taskId}");
                throw;
            }
        }

        public bool CancelSplit(Guid taskId, string eTag)
        {
 
             _serverConnectivityChecker.VerifyOnline();
            try
            {
                // No event is raised for a cancelled split.
                return _taskWorker.CancelSplit(taskId, eTag);
            }
            catch (ApiException apiException)
            {
                _logger.Error(apiException, $"Failed to cancel split task - {taskId}");
                throw;
            }
        }

        public bool Merge(Guid taskId, TaskMergeInfo taskMergeInfo)
        {
 
             _serverConnectivityChecker.VerifyOnline();
            try
            {
                var response = _taskWorker.Merge(taskId, taskMergeInfo);
                // When SkipMerge is set, the worker is still called but TaskMerge is not raised.
                if (!taskMergeInfo.SkipMerge)
                {
                    OnTaskMerge(taskId);
                }
                return response;
            }
            catch (ApiException apiException)
            {
                _logger.Error(apiException, $"Failed to merge task - {taskId}");
                throw;
            }
        }

        /// <summary>
        /// Caller-supplied includes are not passed on; every lookup through this override includes
        /// StepDescriptionText and nothing else.
        /// </summary>
        public override Task GetBy(
            Expression<Func<Data.Model.Task, bool>> expression,
            params Expression<Func<Data.Model.Task, object>>[] includes)
        {
            return base.GetBy(expression, x => x.StepDescriptionText);
        }

        /// <summary>
        /// Files are ordered by the auxiliary file's ClientCreatedAt, falling back to CreatedAt,
        /// then DateTime.MinValue. Files without an AuxiliaryFile therefore sort first. OrderBy is
        /// stable, so equal keys keep their stored order. For example, audio (no aux), aux created
        /// at 10:00, and aux client-created at 09:00 are ordered as audio, 09:00, 10:00.
        /// </summary>
        public override Task GetById(Guid itemId)
        {
            var task = GetBy(x => x.Id == itemId);
            if(task?.Files != null)
            {
                task.Files = task.Files.OrderBy(x => x.AuxiliaryFile?.ClientCreatedAt ?? x.AuxiliaryFile?.CreatedAt ?? DateTime.MinValue).ToList();
            }
            return task;
        }


        /// <summary>
        /// Builds the options from the user's work data. The profiling right is looked up only for
        /// Standard tasks and is treated as granted for every other type. Quickpick tasks use
        /// Quickpick work types, and all other types use Voice work types. A work type is kept if
        /// it is enabled or if it matches workTypeId. Standard and Dictation tasks also drop work
        /// types that use deadline management. Workflows are sorted by SortOrder and priorities by
        /// Order, and an empty work type list is allowed.
        /// </summary>
        private TaskOptions GetTaskOptions(TaskType type, Guid userId, Guid? workTypeId)
        {
            var userHasProfilingRight = type == TaskType.Standard ? UserHasProfilingRight : true;
            var usage = type == TaskType.Quickpick ? WorkTypeUsage.Quickpick : WorkTypeUsage.Voice;
            var workData = _workDataWorker.GetUserWorkData(userId, userHasProfilingRight, _sessionInfo);
            var workTypes = workData.WorkTypes
                .Where(w => (w.Usage == usage && (w.Disabled == false || w.Id == workTypeId))).ToList();
            if(type == TaskType.Standard || type == TaskType.Dictation)
            {
                workTypes = workTypes.Where(x => !x.DeadlineManagement).ToList();
            }

            var userTaskOptions = new TaskOptions
            {
                Workflows = workData.Workflows.OrderBy(x => x.SortOrder).ToList(),
                WorkTypes = workTypes,
                Priorities = _priorityWorker.Retrieve().OrderBy(p => p.Order).ToList()
            };

            // Empty workflow or priority lists are errors here, so Create and the non-archived
            // GetTaskOptions path never receive them.
            if (userTaskOptions.Workflows.Count == 0)
            {
                throw new ApiException(ErrorCode.Errors.DefaultWorkflow);
            }
            if (userTaskOptions.Priorities.Count == 0)
            {
                throw new ApiException(ErrorCode.Errors.DefaultPriority);
            }
            return userTaskOptions;
        }

        private void Subscribe(INotificationService notificationService)
        {
            // Each data-layer notification maps to one handler; file errors are subscribed on the
            // TaskFile model rather than Task.
            notificationService.Subscribe<ModelsAddedEvent<Data.Model.Task>, ModelsAddedEventArgs<Data.Model.Task>>(OnTasksAdded);
            notificationService.Subscribe<ModelsUpdatedEvent<Data.Model.Task>, ModelsUpdatedEventArgs<Data.Model.Task>>(OnTasksUpdated);
            notificationService.Subscribe<ModelsDeletedEvent<Data.Model.Task>, ModelsDeletedEventArgs<Data.Model.Task>>(OnTasksDeleted);
            notificationService.Subscribe<ModelUpdateErrorEvent<Data.Model.Task>, ModelUpdateErrorPayload<Data.Model.Task>>(OnUpdateError);
            notificationService.Subscribe<ModelUpdateErrorEvent<Data.Model.TaskFile>, ModelUpdateErrorPayload<Data.Model.TaskFile>>(OnFileUploadFailure);
            notificationService.Subscribe<ModelCommitedEvent<Data.Model.Task>, ModelCommitedEventPayload<Data.Model.Task>>(OnTaskCommited);
        }

        private void OnTasksAdded(ModelsAddedEventArgs<Data.Model.Task> tasks)
        {
            // The conversion is done only when someone subscribes, so unobserved notifications
            // cost no conversion work.
            if (TasksAdded != null)
            {
                var convertedAddedTasks = _tasksUpdateProcessor.ProcessAdded(tasks.ModelsAdded);
                FireAsync(() => TasksAdded(this, convertedAddedTasks, tasks.UpdateId));
            }
        }

        /// <summary>
        /// The three checks are independent, so one notification can raise TasksUpdated, TasksSent
        /// and NewAttachmentsOnLockedTask together. Each subset is converted separately.
        /// </summary>
        private void OnTasksUpdated(ModelsUpdatedEventArgs<Data.Model.Task> modelUpdatedPayloads)
        {
            if (TasksUpdated != null)
            {
                var convertedUpdatedTasks = _tasksUpdateProcessor.ProcessUpdated(modelUpdatedPayloads.ModelsUpdated);
                FireAsync(() => TasksUpdated(this, convertedUpdatedTasks, modelUpdatedPayloads.UpdateId));
            }

            if (TasksSent != null)
            {
                // A task counts as sent when it moves from the Send state to Pending within this
                // update.
                var sentTasks = modelUpdatedPayloads.ModelsUpdated
                    .Where(x => x.OldModel.State == PelriRo.DictationState.Send && x.NewModel.State == PelriRo.DictationState.Pending)
                    .ToList();
                if (sentTasks.Any())
                {
                    var convertedSentTasks = _tasksUpdateProcessor.ProcessUpdated(sentTasks);
                    FireAsync(() => TasksSent(this, convertedSentTasks));
                }
            }

            if (NewAttachmentsOnLockedTask != null)
            {
                // A task is selected only when it is open, was locked by the current user both
                // before and after the change, and its AuxFileTimestamp increased.
                var tasksWithNewAttachments = modelUpdatedPayloads.ModelsUpdated.Where(x => x.NewModel.Open && (x.OldModel.LockedBy == _sessionInfo.UserInfo.UserId && x.NewModel.LockedBy == _sessionInfo.UserInfo.UserId && x.NewModel.AuxFileTimestamp > x.OldModel.AuxFileTimestamp)).ToList();
                if (tasksWithNewAttachments.Any())
                {
                    // This event was historically raised when a request to open a task was sent. When a user wanted to delete their own attachment off
                    // of a locked task, multiple events would fire. This was leading to a bunch of phantom attachments to appear on the client. To solve the
                    // issue, events should fire on newly added files.
                    var convertedTasksWithNewAttachments = _tasksUpdateProcessor.ProcessUpdated(tasksWithNewAttachments);
                    FireAsync(() => NewAttachmentsOnLockedTask(this, convertedTasksWithNewAttachments));
                }
            }
        }

        /// <summary>
        /// Raised synchronously on the notification's thread, with no conversion step.
        /// </summary>
        private void OnUpdateError(ModelUpdateErrorPayload<Data.Model.Task> modelUpdatedPayload)
        {
            TaskUpdateErrors?.Invoke(this, new TaskErrorEventArgument
            {
                ErrorCode = modelUpdatedPayload.ErrorCode,
                TaskId = modelUpdatedPayload.Model.Id,
                TaskTitle = modelUpdatedPayload.Model.Title
            });
        }

        private void OnFileUploadFailure(ModelUpdateErrorPayload<Data.Model.TaskFile> filePayload)
        {
            // An auxiliary file is reported as an attachment error only when aux file data is present.
            // An audio file is reported as a file upload error.
            if (AttachmentUploadErrors != null && filePayload.Model.Type == TaskFileType.Auxiliary && filePayload.Model.AuxFileData != null)
            {
                AttachmentUploadErrors(this,
                    new AttachmentErrorEventArgument
                    {
                        ErrorCode = filePayload.ErrorCode,
                        Id = filePayload.Model.Id,
                        FileName = filePayload.Model.AuxFileData.Name,
                        Type = filePayload.Model.Type
                    });
            }

            // Audio files are reported whether or not AuxFileData is present; other file types
            // reach neither event.
            if (FileUploadErrors != null && filePayload.Model.Type == TaskFileType.Audio)
            {
                FileUploadErrors(this,
                    new FileUploadErrorEventArgument
                    {
                        ErrorCode = filePayload.ErrorCode,
                        TaskTitle = filePayload.Model.Task.Title,
                        FilePath = filePayload.Model.FilePath,
                        Type = filePayload.Model.Type
                    });
            }
        }

        private void OnTasksDeleted(ModelsDeletedEventArgs<Data.Model.Task> tasks)
        {
            if (TasksDeleted != null)
            {
                // Deleted models are converted through ProcessRemoved before being handed to
                // FireAsync.
                var tasksDeleted = _tasksUpdateProcessor.ProcessRemoved(tasks.ModelsDeleted);
                FireAsync(() => TasksDeleted(this, tasksDeleted, tasks.UpdateId));
            }
        }

        private void OnTaskCommited(ModelCommitedEventPayload<Data.Model.Task> payload)
        {
            // The event carries only the id, title and state from the committed data model.
            TaskCommitted?.Invoke(this, new TaskEventArgument { TaskId = payload.Model.Id, TaskTitle = payload.Model.Title, State = payload.Model.State });
        }
        
        /// <summary>
        /// Reloads the task through this service's GetById, so it reflects the state after the
        /// split rather than any cached copy.
        /// </summary>
        private void OnTaskSplit(Guid taskId)
        {
            Model.Task task = this.GetById(taskId);
            TaskSplit?.Invoke(this, new TaskSplitEventArgument { TaskId = task.Id, TaskTitle = task.Title, TaskType = task.TaskType });
        }

        private void OnTaskMerge(Guid taskId)
        {
            // Reloads through GetById for the same reason as the split event.
            Model.Task task = this.GetById(taskId);
            TaskMerge?.Invoke(this, new TaskMergeEventArgument { TaskId = task.Id, TaskTitle = task.Title, TaskType = task.TaskType });
        }


        /// <summary>
        /// Reads the local store only, through RetrieveById, and never contacts the server. Open
        /// relies on it after cancelling a queued update and when the server reports a foreign
        /// lock.
        /// </summary>
        public Task GetLocalTask(Guid taskId)
        {
            var task = _taskWorker.RetrieveById(taskId);
            // Returns null when the task is neither a draft nor locked by the current user. A null
            // task from the worker also gives null.
            if (task != null && (task.Status.Id == PelriRo.DictationState.Draft || TaskLockedByCurrentUser(task)))
            {
                return task;
            }

            return null;
        }

        /// <summary>
        /// Returns false when the task or its lock is missing, or when the session has no user
        /// info. It returns true only when the lock holder equals the session user id.
        /// </summary>
        private bool TaskLockedByCurrentUser(Task task)
        {
            if (task?.LockedBy == null)
            {
                return false;
            }
            if (_sessionInfo.UserInfo != null && task.LockedBy.Value == _sessionInfo.UserInfo.UserId)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A missing session counts as offline, as does any state other than Active.
        /// </summary>
        private bool Online()
        {
            return _sessionInfo != null && _sessionInfo.State == State.Active;
        }

        /// <summary>
        /// Evaluated on every access, so a change in user rights takes effect on the next options
        /// lookup.
        /// </summary>
        private bool UserHasProfilingRight => _userRightService.UserHasRight(PelriRo.UserRights.ProfileVoiceFiles);
    }
}
