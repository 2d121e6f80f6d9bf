/*
 * Manages tasks for the client API by coordinating a remote task service with a local cache of
 * tasks held in unit-of-work repositories. Most server-side operations (create, lock, unlock,
 * recall, split, merge) call the remote service first, then write the returned or adjusted data
 * model into the local repository inside a committing unit of work. Purely local edits (Create,
 * Update, Cancel, Delete, Retry) instead stamp SyncAction and SyncStatus so that a later
 * synchronisation can push them. Results are converted to API models through the base class, which
 * calls the PrepareApiModel overrides here to fill display names from cached LanguageText rows.
 * SessionInfo must be assigned before the creation, Update and Cancel methods run.
 */
using AutoMapper;
using TalraLio.Client.API.Common.Constants;
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Configuration;
using TalraLio.Client.API.Constants;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Extensions;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Services.Models;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Client.API.Services.Providers;
using TalraLio.Client.API.Services.Providers.Interfaces;
using TalraLio.Client.API.Services.Wrappers;
using TalraLio.Client.API.Telemetry;
using TalraLio.Client.API.Wrappers;
using IDateTimeOffsetWrapper = TalraLio.Client.API.Wrappers.IDateTimeOffsetWrapper;
using TalraLio.NetCommon;
using TalraLio.Services.Common.Model.Search;
using TalraLio.Services.Common.Model.v2;
using TalraLio.Services.Common.Model;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using TalraLio.Client.API.Mapping;
using NetTaskType = TalraLio.NetCommon.TaskType;
using ServiceTask = TalraLio.Services.Common.Model.v2.Task;
using LanguageText = TalraLio.Client.API.Data.Model.LanguageText;
using Folder = TalraLio.Client.API.Data.Model.Folder;
using TaskFile = TalraLio.Client.API.Data.Model.TaskFile;
using CustomAttribute = TalraLio.Services.Common.Model.CustomAttribute;

namespace TalraLio.Client.API.Services.Workers
{
    /// <summary>
    /// The base class supplies UowProvider, ConverterProvider and the GetApiModel, GetApiModels,
    /// ApiToDataModel and DataToApiModel conversions that every method here relies on.
    /// </summary>
    internal class TaskWorker : WorkerBase<Data.Model.Task, Model.Task>, ITaskWorker
    {
        private readonly IDictationPathHelper _dictationPathHelper;
        private readonly ITaskSetProvider _taskSetProvider;
        private readonly IDateTimeWrapper _dateTimeWrapper;
        private readonly IDateTimeOffsetWrapper _dateTimeOffsetWrapper;
        private readonly ILogger _logger;
        private readonly IFileAccessor _fileAccessor;
        private readonly IHubServiceProvider _hubServiceProvider;
        private readonly ISubmittedByBusinessLogicProvider _submittedByProvider;
        private readonly IMapper _typeMapper;
        /// <summary>
        /// The selector's TaskService property is read only on the first use of Value, not at
        /// construction; after that the same wrapper instance serves every later call on this
        /// worker.
        /// </summary>
        private readonly Lazy<ITaskServiceWrapper> _taskService;

        public TaskWorker(
            IUnitOfWorkProvider uowProvider,
            IConverterProvider converterProvider,
            IDictationPathHelper dictationPathHelper,
            ITaskSetProvider taskSetProvider,
            IDateTimeWrapper dateTimeWrapper,
            IHubServiceProvider hubServiceProvider,
            ILogger logger,
            IFileAccessor fileAccessor,
            IDateTimeOffsetWrapper dateTimeOffsetWrapper,
            ISubmittedByBusinessLogicProvider submittedByProvider,
            IMapper mapper,
            ITaskServiceSelector taskServiceSelector)
            : base(uowProvider, converterProvider)
        {
            _dictationPathHelper = dictationPathHelper;
            _taskSetProvider = taskSetProvider;
            _dateTimeWrapper = dateTimeWrapper;
            _logger = logger;
            _fileAccessor = fileAccessor;
            _dateTimeOffsetWrapper = dateTimeOffsetWrapper;
            _hubServiceProvider = hubServiceProvider;
            _submittedByProvider = submittedByProvider;

            // Only the mapper is null-checked, so construction fails at once without it; the other
            // dependencies are stored as given.
            _typeMapper = mapper ?? throw new ArgumentNullException(nameof(mapper));

            _taskService = new Lazy<ITaskServiceWrapper>(() => taskServiceSelector.TaskService);
        }

        /// <summary>
        /// Set by the caller after construction; SynchronousCreate and Create check it and its
        /// UserInfo, while Update and Cancel read SessionId from it directly.
        /// </summary>
        public ISessionInfo SessionInfo { get; set; }
        
        /// <summary>
        /// Creates the task on the remote service first and only then caches the returned task
        /// locally, so a service failure leaves nothing in the local store. The cached task is then
        /// converted and its priority is filled from the local Priority table.
        /// </summary>
        public Model.Task SynchronousCreate(NetTaskType taskType, ITaskParameters taskParams)
        {
            if (SessionInfo?.UserInfo == null)
            {
                throw new ApiException(Core.ErrorCode.ST_NO_USER_SESSION);
            }

            try
            {
                var userInfo = SessionInfo.UserInfo;

                var taskCreationParams = new TaskCreationParams
                {
                    CreationTime = taskParams.CreationDate ?? _dateTimeOffsetWrapper.Now,
                    TaskType = taskType,
                    Source = taskParams.Source,
                    Title = taskParams.Title ?? string.Empty,
                    Author = taskParams.CreateOnBehalfOf ?? userInfo.UserId,
                    SubmittedBy = !_submittedByProvider.CanChangeSubmittedBy(taskParams) ? null : _submittedByProvider.DetermineSubmittedByUserId(taskParams),
                    WorkType = GetWorktypeId(taskParams),
                    Workflow = taskParams.WorkflowId,
                    AutoGeneratedTitle = taskParams.AutoGeneratedTitle,
                    AutoGeneratedEffortEstimate = taskParams.AutoGeneratedEffortEstimate,
                    WorkflowSetByUser = taskParams.WorkflowSetByUser
                };
                // Custom attributes are forwarded only when a non-empty form instance id is found.
                // The "BHFormInstanceId" entry itself is dropped, and other keys gain a "field_"
                // prefix unless they already start with "profiling_" or "field_". For example,
                // "Dept" becomes "field_Dept" while "field_Dept" and "profiling_x" pass unchanged.
                // The Where/Select chain is a deferred LINQ sequence, evaluated only when it is
                // enumerated.
                if (TryGetFormInstanceId(taskParams, out var formInstanceId))
                {
                    taskCreationParams.FormInstanceId = formInstanceId;
                    taskCreationParams.CustomAttributes = taskParams.CustomAttributes
                    .Where(x => x.Key != "BHFormInstanceId")
                    .Select(kvp => new CustomAttribute
                    {
                        AttributeName = kvp.Key.StartsWith("profiling_") || kvp.Key.StartsWith("field_") ? kvp.Key : $"field_{kvp.Key}",
                        AttributeValue = kvp.Value
                    });
                }
                // A null result is treated as a failed creation below.
                Data.Model.Task serverTask = _taskService.Value.Create(taskCreationParams);

                if (serverTask == null)
                {
                    throw new ApiException(Core.ErrorCode.ST_UNABLE_TO_CREATE_TICKET, "Failed to create task in services");
                }

                // OpenLocally is a client-side flag, so it comes from the parameters rather than
                // from the service's copy of the task.
                serverTask.OpenLocally = taskParams.OpenLocally;

                using (IUnitOfWork uow = UowProvider.GetUnitOfWork(commit: true))
                {
                    IRepository<Data.Model.Task> taskRepository = uow.GetRepository<Data.Model.Task>();

                    // Tasks created under the Translation application are not placed in the local
                    // folder; for every other application a missing local folder aborts creation
                    // before anything is saved.
                    if (SessionInfo.Application != TalraLioApplication.Translation)
                    {
                        var localFolder = uow.GetRepository<Folder>().GetById(PelriRo.Folders.Local);
                        if (localFolder == null)
                        {
                            throw new ApiException("No local folder found in user cache");
                        }

                        serverTask.Folders.Add(localFolder);
                    }

                    // Only Original files are added through the TaskFile repository; when the
                    // returned task has none, the repository is not touched.
                    List<TaskFile> originalFiles = serverTask.Files.Where(x => x.Type == TaskFileType.Original).ToList();
                    if (originalFiles.Any())
                    {
                        var taskFilesRepository = uow.GetRepository<TaskFile>();
                        taskFilesRepository.Add(originalFiles);
                    }

                    // AddOrUpdate lets a workflow already in the cache be refreshed instead of
                    // added a second time.
                    if (serverTask.WorkflowModel != null)
                    {
                        var workflowRepository = uow.GetRepository<Data.Model.Workflow>();
                        workflowRepository.AddOrUpdate(serverTask.WorkflowModel);
                    }

                    taskRepository.AddOrUpdate(serverTask);

                    // Commit all changes in one go
                    uow.Save();
                }

                // Conversion happens after the save, and the priority is resolved in a separate
                // unit of work opened without commit, since it is only read.
                Model.Task createdTask = GetApiModel(serverTask);

                using (IUnitOfWork uow = UowProvider.GetUnitOfWork())
                {
                    IRepository<Data.Model.Priority> priorityRepository = uow.GetRepository<Data.Model.Priority>();
                    Data.Model.Priority priority = priorityRepository.GetById(serverTask.Priority);

                    // The priority is looked up by the id the service assigned and converted with
                    // the registered Priority converter.
                    createdTask.Priority = ConverterProvider.Get<Data.Model.Priority, Model.Priority>().ToApiModel(priority);
                }

                return createdTask;
            }
            catch (Exception exception)
            {
                // Every exception raised inside the try, including the ApiExceptions thrown above,
                // is passed through ToApiException with this message and the logger.
                throw exception.ToApiException("Failed to create task", _logger);
            }
        }

        /// <summary>
        /// Creates a task only in the local store, marked for later creation on the server. Checks
        /// run in order: session, workflow present, exactly one initial step, priority present. A
        /// workflow with zero or two initial steps fails with MULTIPLE_INITIAL_WORKFLOW_STEPS, even
        /// when its id is Guid.Empty.
        /// </summary>
        public Model.Task Create(NetTaskType taskType, Model.Workflow workflow, Model.Priority priority, ITaskParameters taskParams = null)
        {
            if (SessionInfo?.UserInfo == null)
            {
                throw new ApiException(Core.ErrorCode.ST_NO_USER_SESSION);
            }

            if (workflow == null)
            {
                throw new ApiException(Core.ErrorCode.FAILED_TO_ASSIGN_WORKFLOW);
            }

            if (workflow.WorkflowSteps.Count(w => w.IsInitial) != 1)
            {
                throw new ApiException(Core.ErrorCode.MULTIPLE_INITIAL_WORKFLOW_STEPS);
            }

            if (priority == null)
            {
                throw new ApiException(Core.ErrorCode.PRIORITY_OUT_OF_RANGE);
            }

            using (IUnitOfWork uow = UowProvider.GetUnitOfWork(commit: true))
            {
                // New builds a Draft task with ActionCreate and Pending, which is what marks it
                // for synchronisation.
                var task = New(uow, taskType, workflow, priority, SessionInfo.UserInfo, taskParams);
                var taskRepository = uow.GetRepository<Data.Model.Task>();
                taskRepository.Add(task);

                // Save runs in the finally block, so the added task is saved even when GetApiModel
                // throws; if Save itself throws, that exception replaces the return value.
                try
                {
                    var apiModel = GetApiModel(task, uow, taskRepository);
                    apiModel.SessionId = SessionInfo.SessionId;
                    return apiModel;
                }
                finally
                {
                    uow.Save();
                }
            }
        }

        /// <summary>
        /// Fetches the task from the service (GetTaskInternal throws if it does not exist),
        /// overwrites the cached copy and saves. The row is then reread from the repository, so the
        /// returned model is built from the stored entity and its relations rather than from the
        /// service object.
        /// </summary>
        public Model.Task Retrieve(Guid taskId)
        {
            var serverTask = GetTaskInternal(taskId);

            using (IUnitOfWork uow = UowProvider.GetUnitOfWork(readOnly: true, commit: true))
            {
                var taskRepository = uow.GetRepository<Data.Model.Task>();
                taskRepository.Update(serverTask);

                // Commit all changes in one go
                uow.Save();

                serverTask = taskRepository.GetById(taskId);
                return GetApiModel(serverTask, uow, taskRepository);
            }
        }

        /// <summary>
        /// Applies a caller's edits to a cached task and marks it Pending for synchronisation. A
        /// task still awaiting creation or split keeps that action, while any other task becomes
        /// ActionUpdate with Completed maintained. For example, InProgress to Complete sets
        /// Completed to now; Complete to Draft clears it; an unchanged state keeps whatever value
        /// the conversion produced.
        /// </summary>
        public void Update(Model.Task task)
        {
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task));
            }
            
            using (IUnitOfWork uow = UowProvider.GetUnitOfWork(readOnly: true, commit: true))
            {
                IRepository<Data.Model.Task> taskRepository = uow.GetRepository<Data.Model.Task>();
                Data.Model.Task currentTask = taskRepository.GetById(task.Id);

                if (currentTask == null)
                {
                    _logger.Error($"The task {task.Id} was not found in the repository for update: {Environment.NewLine}{Environment.StackTrace}");
                    throw new ApiException(Core.ErrorCode.ST_UNABLE_TO_RETRIEVE_TICKET);
                }

                // The session id is written onto the caller's own model before conversion, so the
                // data model carries it.
                task.SessionId = SessionInfo.SessionId;
                Data.Model.Task modifiedTask = ApiToDataModel(task);
                modifiedTask.Timestamp = _dateTimeWrapper.UtcNow;
                // Resetting the status and clearing the error fields lets a previously failed task
                // be picked up again.
                modifiedTask.SyncStatus = TaskSyncStatus.Pending;
                modifiedTask.SyncErrorCode = null;
                modifiedTask.SyncErrorMessage = null;

                // A task the server has not yet created must still be sent as a create, and a
                // split task must keep both its action and SplitTaskId, or the sync would send the
                // wrong operation.
                if (currentTask.SyncAction == SyncActionType.ActionCreate)
                {
                    modifiedTask.SyncAction = currentTask.SyncAction;
                }
                else if (currentTask.SyncAction == SyncActionType.ActionSplit)
                {
                    modifiedTask.SyncAction = currentTask.SyncAction;
                    modifiedTask.SplitTaskId = currentTask.SplitTaskId;
                }
                else
                {
                    if (currentTask.State != modifiedTask.State && modifiedTask.State == PelriRo.DictationState.Complete)
                    {
                        modifiedTask.Completed = _dateTimeWrapper.UtcNow;
                    }
                    else if (currentTask.State != modifiedTask.State && modifiedTask.State != PelriRo.DictationState.Complete)
                    {
                        modifiedTask.Completed = null;
                    }

                    modifiedTask.SyncAction = SyncActionType.ActionUpdate;
                }

                // These Sent rules apply whatever the sync branch. Draft clears the sent time.
                // Send stamps the local time and its offset in minutes, for example 60 for +01:00.
                if (modifiedTask.State == PelriRo.DictationState.Draft)
                {
                    modifiedTask.Sent = null;
                    modifiedTask.SentOffset = null;
                }

                if (modifiedTask.State == PelriRo.DictationState.Send)
                {
                    var now = _dateTimeOffsetWrapper.Now;
                    modifiedTask.Sent = now.DateTime;
                    modifiedTask.SentOffset = (int)now.Offset.TotalMinutes;
                }

                // DoCommit and ETag are taken from the stored row, not from the caller's model, so
                // an update cannot change them.
                modifiedTask.DoCommit = currentTask.DoCommit;
                modifiedTask.ETag = currentTask.ETag;

                taskRepository.Update(modifiedTask);

                // Commit all changes in one go
                uow.Save();
            }
        }

        /// <summary>
        /// Marks the task Deleted locally rather than removing the row. An untracked snapshot is
        /// read and copied first to serve as the before value. The tracked entity is then changed,
        /// and ModelUpdated receives that snapshot plus a mapped copy of the changed entity.
        /// </summary>
        public Model.Task Delete(Guid taskId)
        {
            using (IUnitOfWork uow = UowProvider.GetUnitOfWork(readOnly: true, commit: true))
            {
                IRepository<Data.Model.Task> taskRepository = uow.GetRepository<Data.Model.Task>();
                Data.Model.Task currentTask = _typeMapper.Map<Data.Model.Task, Data.Model.Task>(taskRepository.GetAll().AsNoTracking().SingleOrDefault(t => t.Id == taskId));
                if (currentTask == null)
                {
                    throw new ApiException(Core.ErrorCode.ST_UNABLE_TO_RETRIEVE_TICKET);
                }

                // This second query returns the tracked entity whose changes Save will persist.
                Data.Model.Task taskToBeDeleted = taskRepository.GetAll().SingleOrDefault(t => t.Id == taskId);

                if (taskToBeDeleted == null)
                {
                    throw new ApiException(Core.ErrorCode.ST_UNABLE_TO_RETRIEVE_TICKET);
                }

                taskToBeDeleted.State = PelriRo.DictationState.Deleted;
                // A task still awaiting creation keeps ActionCreate; any other action becomes
                // ActionUpdate.
                if (taskToBeDeleted.SyncAction == SyncActionType.ActionCreate)
                {
                    // leave the create action as is
                }
                else
                {
                    taskToBeDeleted.SyncAction = SyncActionType.ActionUpdate;
                }

                // DoCommit is forced to true here, so RetryAllFailed will skip this task if its
                // sync later fails.
                taskToBeDeleted.DoCommit = true;

                taskRepository.ModelUpdated(currentTask, _typeMapper.Map<Data.Model.Task, Data.Model.Task>(taskToBeDeleted));
                
                uow.Save();

                return GetApiModel(taskToBeDeleted, uow, taskRepository);
            }
        }

        /// <summary>
        /// Reverts a cached task to Draft and takes it out of synchronisation. SyncAction
        /// ActionNone and SyncStatus None mean nothing is pending, whatever the stored action was.
        /// Sent values are cleared. Only DoCommit is carried over from the stored row; the ETag
        /// comes from the caller's model.
        /// </summary>
        public void Cancel(Model.Task task)
        {
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task));
            }
            using (IUnitOfWork uow = UowProvider.GetUnitOfWork(readOnly: true, commit: true))
            {
                IRepository<Data.Model.Task> taskRepository = uow.GetRepository<Data.Model.Task>();
                Data.Model.Task currentTask = taskRepository.GetById(task.Id);

                if (currentTask == null)
                {
                    _logger.Error($"The task {task.Id} was not found in the repository for update: {Environment.NewLine}{Environment.StackTrace}");
                    throw new ApiException(Core.ErrorCode.ST_UNABLE_TO_RETRIEVE_TICKET);
                }

                task.SessionId = SessionInfo.SessionId;
                Data.Model.Task modifiedTask = ApiToDataModel(task);
                modifiedTask.Timestamp = _dateTimeWrapper.UtcNow;
                modifiedTask.SyncStatus = TaskSyncStatus.None;
                modifiedTask.SyncErrorCode = null;
                modifiedTask.SyncErrorMessage = null;
                modifiedTask.SyncAction = SyncActionType.ActionNone;
                modifiedTask.State = PelriRo.DictationState.Draft;

                modifiedTask.Sent = null;
                modifiedTask.SentOffset = null;

                modifiedTask.DoCommit = currentTask.DoCommit;
                taskRepository.Update(modifiedTask);

                // Commit all changes in one go
                uow.Save();
            }
        }

        /// <summary>
        /// Asks the service to recall the task, then rewrites the local copy as a Draft whose
        /// playback position is set to the recording length. The service's returned value replaces
        /// the ETag only when it is not null. The local write is built only from the caller's
        /// model; no stored row is read first.
        /// </summary>
        public void Recall(Model.Task task)
        {
            var request = new TaskRecallRequest
            {
                TaskId = task.Id,
                RecordingLength = task.Length,
                ETag = task.ETag
            };

            try
            {
                var response = _taskService.Value.Recall(request);

                using (IUnitOfWork uow = UowProvider.GetUnitOfWork(readOnly: true, commit: true))
                {
                    IRepository<Data.Model.Task> taskRepository = uow.GetRepository<Data.Model.Task>();

                    Data.Model.Task modifiedTask = ApiToDataModel(task);
                    modifiedTask.Timestamp = _dateTimeWrapper.UtcNow;
                    modifiedTask.State = PelriRo.DictationState.Draft;
                    modifiedTask.Position = request.RecordingLength;
                    modifiedTask.Sent = null;
                    modifiedTask.SentOffset = null;

                    if (response != null)
                    {
                        modifiedTask.ETag = response;
                    }

                    taskRepository.Update(modifiedTask);

                    uow.Save();
                }
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception exception)
            {
                throw exception.ToApiException("Failed to recall task", _logger);
            }
        }

        /// <summary>
        /// Puts one failed task back into Pending with its error cleared. A missing task or one
        /// whose status is anything other than Failed throws, so calling it twice fails the second
        /// time.
        /// </summary>
        public Model.Task Retry(Guid taskId)
        {
            using (IUnitOfWork uow = UowProvider.GetUnitOfWork(commit: true))
            {
                var taskRepository = uow.GetRepository<Data.Model.Task>();

                var task = taskRepository.GetById(taskId);
                if (task == null)
                {
                    throw new ApiException(Core.ErrorCode.ST_UNABLE_TO_RETRIEVE_TICKET, "This task is no longer available");
                }

                if (task.SyncStatus != TaskSyncStatus.Failed)
                {
                    throw new ApiException("This task is no longer in the failed state");
                }

                task.SyncStatus = TaskSyncStatus.Pending;
                task.SyncErrorCode = null;
                task.SyncErrorMessage = null;

                taskRepository.Update(task);

                uow.Save();

                return GetApiModel(task, uow, taskRepository);
            }
        }

        /// <summary>
        /// Requeues every failed task except those flagged DoCommit, which stay Failed. All changes
        /// are saved by one Save after the loop; with no matches an empty list is returned.
        /// </summary>
        public ICollection<Model.Task> RetryAllFailed()
        {
            var retryTasks = new List<Model.Task>();

            using (var uow = UowProvider.GetUnitOfWork(commit: true))
            {
                var repository = uow.GetRepository<Data.Model.Task>();

                var failedTasks = repository.GetAll().Where(x => x.SyncStatus == TaskSyncStatus.Failed && x.DoCommit == false);
                foreach (var task in failedTasks)
                {
                    task.SyncStatus = TaskSyncStatus.Pending;
                    task.SyncErrorCode = null;
                    task.SyncErrorMessage = null;

                    repository.Update(task);

                    retryTasks.Add(GetApiModel(task, uow, repository));
                }

                uow.Save();
            }

            return retryTasks;
        }

        /// <summary>
        /// Lists Draft tasks flagged OpenLocally, which are the ones left open on this client. The
        /// unit of work is opened without commit because nothing is changed.
        /// </summary>
        public ICollection<Model.Task> GetTasksRequiringRecovery()
        {
            var retryTasks = new List<Model.Task>();

            using (var uow = UowProvider.GetUnitOfWork(commit: false))
            {
                var repository = uow.GetRepository<Data.Model.Task>();

                var tasks = repository.GetAll().Where(x => x.State == PelriRo.DictationState.Draft && x.OpenLocally == true);
                retryTasks.AddRange(GetApiModels(tasks, uow, repository));
            }

            return retryTasks;
        }

        /// <summary>
        /// Searches on the remote hub service, with the overall match count returned through total.
        /// With useConverter each service task is first mapped to a data model and then converted
        /// with the registered converter; otherwise AutoMapper maps the whole result straight to
        /// API models. Any failure is rethrown through ToApiException.
        /// </summary>
        public ICollection<Model.Task> GetTasks(TaskSearchParams searchParams, out int total, bool useConverter = false)
        {
            if (searchParams == null)
            {
                throw new ArgumentNullException(nameof(searchParams));
            }

            try
            {
                var messageResult = _hubServiceProvider.GetInstance().GetTasks(searchParams, out total);

                if (useConverter)
                {
                    return messageResult.Select(x =>
                    {
                        var task = x.Map<ServiceTask, Data.Model.Task>();
                        return ConverterProvider.Get<Data.Model.Task, Model.Task>().ToApiModel(task);
                    }).ToList();
                }

                return _typeMapper.Map<IEnumerable<ServiceTask>, ICollection<Model.Task>>(messageResult);
            }
            catch (Exception exception)
            {
                throw exception.ToApiException("Task Search Failed", _logger);
            }
        }

        /// <summary>
        /// Locks the task on the service and caches it. When locking raises LockException2, the
        /// task is still fetched and cached, and the lock exception is rethrown after the save.
        /// Archived tasks skip the cache entirely.
        /// </summary>
        public Model.Task Open(Guid taskId)
        {
            Data.Model.Task serverTask;
            LockException2 lockException = null;

            try
            {
                serverTask = Lock(taskId);
            }
            catch (LockException2 exception)
            {
                lockException = exception;
                serverTask = GetTaskInternal(taskId);
            }

            using (IUnitOfWork uow = UowProvider.GetUnitOfWork(readOnly: true, commit: true))
            {
                // Archived tasks can't be locked, in which case we do a REST call to get the archived task
                if (serverTask.State == PelriRo.DictationState.Archived)
                {
                    return GetArchivedTask(serverTask.Id, Thread.CurrentThread.CurrentUICulture.LCID);
                }

                var taskRepository = uow.GetRepository<Data.Model.Task>();
                // The cache is refreshed even when the lock failed, so the caller sees the
                // exception while the local row still holds the latest server data.
                taskRepository.Update(serverTask);

                // Commit all changes in one go
                uow.Save();

                // Don't lock the task in the dataset, if we couldn't lock it in services. Just return it, with the InProgress state
                if (lockException != null)
                {
                    throw lockException;
                }
                else
                {
                    // After a successful lock the row is reread. Any state other than Draft or
                    // Complete is shown as InProgress, for example Pending becomes InProgress.
                    // This change is made after the Save call above.
                    serverTask = taskRepository.GetById(serverTask.Id);
                    if (serverTask != null && serverTask.State != PelriRo.DictationState.Draft && serverTask.State != PelriRo.DictationState.Complete)
                    {
                        serverTask.State = PelriRo.DictationState.InProgress;
                    }
                }
                return GetApiModel(serverTask, uow, taskRepository);
            }
        }

        /// <summary>
        /// Reads an archived task straight from the service without touching the cache; a null
        /// result fails with ST_UNABLE_TO_QUERY_MAIL_CONNECTOR.
        /// </summary>
        public Model.Task GetArchivedTask(Guid taskId, int? locale)
        {
            Data.Model.Task serverTask = _taskService.Value.GetArchived(taskId, locale);
            if (serverTask == null)
                throw new ApiException(Core.ErrorCode.ST_UNABLE_TO_QUERY_MAIL_CONNECTOR);

            return ConverterProvider.Get<Data.Model.Task, Model.Task>().ToApiModel(serverTask);
        }

        /// <summary>
        /// Every failure from the service call leaves this method through ToApiException, with the
        /// task id in the message.
        /// </summary>
        private Data.Model.Task Lock(Guid taskId)
        {
            try
            {
                return _taskService.Value.Lock(taskId);
            }
            catch (Exception exception)
            {
                throw exception.ToApiException(string.Format("Failed to lock task {0}", taskId), _logger);
            }
        }

        /// <summary>
        /// Returns the service's current copy converted to an API model without writing it to the
        /// cache.
        /// </summary>
        public Model.Task GetTask(Guid taskId)
        {
            try
            {
                var serverTask = GetTaskInternal(taskId);
                return ConverterProvider.Get<Data.Model.Task, Model.Task>().ToApiModel(serverTask);
            }
            catch (Exception exception)
            {
                throw exception.ToApiException(string.Format("Failed to get task {0}", taskId), _logger);
            }
        }

        /// <summary>
        /// Callers can rely on a non-null result, because a missing task throws
        /// ST_UNABLE_TO_RETRIEVE_TICKET here.
        /// </summary>
        private Data.Model.Task GetTaskInternal(Guid taskId)
        {
            var serverTask = _taskService.Value.GetById(taskId);
            if (serverTask == null)
            {
                throw new ApiException(Core.ErrorCode.ST_UNABLE_TO_RETRIEVE_TICKET, "Failed to get the task, as it does not exist");
            }

            return serverTask;
        }

        /// <summary>
        /// A preview is read from the service for the given locale and is never cached; a null
        /// result is reported as a missing task.
        /// </summary>
        public Model.Task Preview(Guid taskId, int locale)
        {
            try
            {
                var serverTask = _taskService.Value.Preview(taskId, locale);
                if (serverTask == null)
                {
                    throw new ApiException(Core.ErrorCode.ST_UNABLE_TO_RETRIEVE_TICKET, "Failed to get the preview task, as it does not exist");
                }

                return ConverterProvider.Get<Data.Model.Task, Model.Task>().ToApiModel(serverTask);
            }
            catch (Exception exception)
            {
                throw exception.ToApiException(string.Format("Failed to get preview task {0}", taskId), _logger);
            }
        }

        /// <summary>
        /// The task returned by the service after unlocking overwrites the cached copy, so the
        /// local lock state follows the server.
        /// </summary>
        public void Unlock(Guid taskId)
        {
            try
            {
                var unlockedTask = _taskService.Value.Unlock(taskId);

                using (IUnitOfWork uow = UowProvider.GetUnitOfWork(readOnly: true, commit: true))
                {
                    var taskRepository = uow.GetRepository<Data.Model.Task>();
                    taskRepository.Update(unlockedTask);

                    // Commit all changes in one go
                    uow.Save();
                }
            }
            catch (Exception exception)
            {
                throw exception.ToApiException(string.Format("Failed to unlock task {0}", taskId), _logger);
            }
        }

        /// <summary>
        /// Copies tasks into a target folder on the service. The id list must hold no Guid.Empty
        /// and no duplicates: for example [a, a] has two entries but one distinct and is rejected.
        /// An empty list passes the check. AggregateException is wrapped with its inner failures
        /// kept; other exceptions go through ToApiException with an empty message.
        /// </summary>
        public void AddDestination(List<Guid> taskIds, Guid targetFolderId)
        {
            if (taskIds.Any(x => x.Equals(Guid.Empty)) || taskIds.Distinct().Count() != taskIds.Count)
            {
                throw new ArgumentException(nameof(taskIds));
            }

            try
            {
                _taskService.Value.CopyTask(taskIds, targetFolderId);
            }
            catch (AggregateException exception)
            {
                throw new ApiException("One or more task copy operations failed.", exception);
            }
            catch (Exception exception)
            {
                throw exception.ToApiException(string.Empty, _logger);
            }
        }

        /// <summary>
        /// Moves the task along its workflow by choosing an option on a step; the eTag is passed to
        /// the service, and no local state is changed here.
        /// </summary>
        public void SelectOption(Guid taskId, Guid workflowId, Guid stepId, Guid optionId, string eTag)
        {
            try
            {
                _taskService.Value.TransitionStep(taskId, workflowId, stepId, optionId, eTag);
            }
            catch (Exception exception)
            {
                throw exception.ToApiException(string.Format("Failed to select option ({0}) on task ({1})", optionId, taskId), _logger);
            }
        }

        /// <summary>
        /// Returns cached tasks in a folder, read with AsNoTracking so the entities are not tracked
        /// by this unit of work. A null result from the provider gives an empty list.
        /// </summary>
        public ICollection<Model.Task> RetrieveTasksInFolder(Guid folderId)
        {
            using (var uow = UowProvider.GetUnitOfWork())
            {
                var folder = _taskSetProvider.GetTasksInFolder(uow, folderId);
                if (folder != null)
                {
                    return GetApiModels(folder.AsNoTracking(), uow, uow.GetRepository<Data.Model.Task>());
                }
            }
            
            return new List<Model.Task>();
        }

        public ICollection<Model.Task> RetrieveTasksInFolderByState(Guid folderId, Guid taskState)
        {
            using (var uow = UowProvider.GetUnitOfWork())
            {
                var folder = _taskSetProvider.GetTasksInFolder(uow, folderId);
                if (folder != null)
                {
                    // The state filter is added to the query before AsNoTracking, so filtering
                    // happens in the query rather than in memory.
                    folder = folder.Where(x => x.State == taskState);
                    return GetApiModels(folder.AsNoTracking(), uow, uow.GetRepository<Data.Model.Task>());
                }
            }

            return new List<Model.Task>();
        }

        /// <summary>
        /// Each id is resolved with GetById, and the API models are built before the unit of work
        /// is disposed.
        /// </summary>
        public ICollection<Model.Task> RetrieveByIds(IQueryable<Guid> taskIds)
        {
            using (var uow = UowProvider.GetUnitOfWork())
            {
                var repository = uow.GetRepository<Data.Model.Task>();
                var tasks = taskIds.Select(x => repository.GetById(x));
                return GetApiModels(tasks, uow, uow.GetRepository<Data.Model.Task>());
            }
        }

        /// <summary>
        /// Splits the task on the service, which returns the new task id and updates eTag through
        /// the ref parameter. The cached task is then rebuilt through an API-model round trip, set
        /// to AwaitingSplit and given the new ETag.
        /// </summary>
        public Guid? Split(Guid taskId, TaskSplitInfo taskSplitInfo, string eTag)
        {
            try
            {
                var splitTaskId = _taskService.Value.Split(taskId, taskSplitInfo, ref eTag);

                using (IUnitOfWork uow = UowProvider.GetUnitOfWork(readOnly: true, commit: true))
                {
                    IRepository<Data.Model.Task> taskRepository = uow.GetRepository<Data.Model.Task>();

                    var originalTask = taskRepository.GetById(taskId);
                    Data.Model.Task modifiedTask = ApiToDataModel(DataToApiModel(originalTask));
                    modifiedTask.Timestamp = _dateTimeWrapper.UtcNow;
                    modifiedTask.State = PelriRo.DictationState.AwaitingSplit;
                    modifiedTask.ETag = eTag;

                    taskRepository.Update(modifiedTask);

                    // Commit all changes in one go
                    uow.Save();

                    return splitTaskId;
                }
            }
            catch (Exception exception)
            {
                throw exception.ToApiException(string.Format("Failed to split task {0}", taskId), _logger);
            }
        }

        /// <summary>
        /// The local task is moved back to Pending only when the service reports success; on false
        /// the cache is left untouched and false is returned.
        /// </summary>
        public bool CancelSplit(Guid taskId, string eTag)
        {
            try
            {
                var successResult = _taskService.Value.CancelSplit(taskId, eTag);

                if (successResult)
                {
                    using (IUnitOfWork uow = UowProvider.GetUnitOfWork(readOnly: true, commit: true))
                    {
                        IRepository<Data.Model.Task> taskRepository = uow.GetRepository<Data.Model.Task>();

                        var originalTask = taskRepository.GetById(taskId);
                        Data.Model.Task modifiedTask = ApiToDataModel(DataToApiModel(originalTask));
                        modifiedTask.Timestamp = _dateTimeWrapper.UtcNow;
                        modifiedTask.State = PelriRo.DictationState.Pending;

                        taskRepository.Update(modifiedTask);

                        // Commit all changes in one go
                        uow.Save();
                    }
                }

                return successResult;
            }
            catch (Exception exception)
            {
                throw exception.ToApiException(string.Format("Failed to cancel split task {0}", taskId), _logger);
            }
        }

        /// <summary>
        /// Reads only, so it takes no write lock: the folder service calls it while a model event
        /// set is being dispatched, also on the notification queue's thread.
        /// </summary>
        public override void SatisfyReferences(ICollection<Data.Model.Task> dataModels)
        {
            // The unit of work exists only for the duration of the extension call that resolves
            // the references.
            using (var uow = GetUnitOfWork(false))
            {
                dataModels.SatisfyReferences(uow);
            }
        }

        /// <summary>
        /// Builds an unsaved Draft task marked for creation on the server, placed in the local
        /// folder and stamped with one creation time. A missing local folder throws before anything
        /// is built.
        /// </summary>
        private Data.Model.Task New(IUnitOfWork unitOfWork, NetTaskType type, Model.Workflow workflow, Model.Priority priority, UserInfo userInfo, ITaskParameters taskParams)
        {
            var localFolder = unitOfWork.GetRepository<Folder>().GetById(PelriRo.Folders.Local);
            if (localFolder == null)
            {
                throw new ApiException("No local folder found in user cache");
            }

            // One timestamp serves both fields: Timestamp in UTC, and Created as local time with
            // its offset in minutes.
            DateTimeOffset creationTime = _dateTimeOffsetWrapper.Now;

            Data.Model.Task task = new Data.Model.Task
            {
                Id = Guid.NewGuid(),
                Author = taskParams?.CreateOnBehalfOf ?? userInfo.UserId,
                SubmittedBy = !_submittedByProvider.CanChangeSubmittedBy(taskParams) ? null : _submittedByProvider.DetermineSubmittedByUserId(taskParams),
                CreatedBy = userInfo.UserId,
                CreatedByName = userInfo.UserName,
                CompanyId = userInfo.CompanyId,
                TaskType = (int)type,
                Title = string.Empty,
                State = PelriRo.DictationState.Draft,
                Timestamp = creationTime.UtcDateTime,
                Workflow = workflow.Id,
                WorkflowStep = workflow.Id == Guid.Empty ? Guid.Empty : workflow.WorkflowSteps.First(x => x.IsInitial).StepId,
                WorkType = GetWorktypeId(taskParams),
                Priority = priority.Id,
                SyncAction = SyncActionType.ActionCreate,
                SyncStatus = TaskSyncStatus.Pending,
                Created = creationTime.DateTime,
                CreatedOffset = (int)creationTime.Offset.TotalMinutes,
                OpenLocally = taskParams != null && taskParams.OpenLocally,
                AuxFileTimestamp = 0
            };

            // Every type except TRANSTASK gets one version-1 file that shares the task's id, with
            // a path built from the session user's name.
            if (type != NetTaskType.TRANSTASK)
            {
                task.Files.Add(new TaskFile
                {
                    Id = task.Id,
                    TaskId = task.Id,
                    Version = 1,
                    FilePath = _dictationPathHelper.GetDictationFilePath(SessionInfo.UserInfo.UserName),
                    Action = TaskFileAction.Add,
                    OwnerId = userInfo.UserId,
                    SourceId = FileSources.DefaultFileSourceId
                });
            }

            // taskParams is optional; without it the task keeps the defaults above, including an
            // empty title.
            if (taskParams != null)
            {
                // There should be no way for the title to be null from the caller, but being extra
                // sure it is the premise for this setting, because it can trample upon any
                // default set above.
                if (!string.IsNullOrEmpty(taskParams.Title))
                {
                    task.Title = taskParams.Title;
                    task.AutoGeneratedTitle = taskParams.AutoGeneratedTitle;
                }

                // Hack to fix a problem with the way we need to import "non-dictation" due to an overly
                // optimistic per-type audio file assumption.
                if (string.IsNullOrEmpty(taskParams.SubstituteAudioFilePath) == false && task.AudioFile != null)
                {
                    ReplaceAudioFile(taskParams.SubstituteAudioFilePath, task.AudioFile.FilePath);
                }

                if (taskParams.CustomAttributes != null)
                {
                    // Keys and values are copied as given, with none of the field_ prefixing that
                    // SynchronousCreate applies.
                    foreach (string key in taskParams.CustomAttributes.Keys)
                    {
                        var attr = new TaskCustomAttribute
                        {
                            Name = key,
                            Value = taskParams.CustomAttributes[key]
                        };
                        task.CustomAttributes.Add(attr);
                    }
                }
                task.Source = (int)taskParams.Source;

                // A split source switches the action from ActionCreate to ActionSplit; Update
                // later preserves both the action and SplitTaskId.
                if (taskParams.SplitTaskId.HasValue)
                {
                    task.SplitTaskId = taskParams.SplitTaskId;
                    task.SyncAction = SyncActionType.ActionSplit;
                }

                task.AutoGeneratedEffortEstimate = taskParams.AutoGeneratedEffortEstimate;
            }

            task.Folders.Add(localFolder);

            return task;
        }

        /// <summary>
        /// Returns Guid.Empty when taskParams or its WorkTypeId is null; otherwise returns the
        /// given id.
        /// </summary>
        private static Guid GetWorktypeId(ITaskParameters taskParams)
        {
            var workTypeId = Guid.Empty;
            if (taskParams?.WorkTypeId != null)
            {
                workTypeId = taskParams.WorkTypeId.Value;
            }

            return workTypeId;
        }

        private void ReplaceAudioFile(string fromLocation, string toLocation)
        {
            var destination = Path.Combine(_dictationPathHelper.GetRootPath(), toLocation.TrimStart(new[] { '\\' }));
            try
            {
                _fileAccessor.Copy(fromLocation, destination, true);
            }
            catch (Exception ex)
            {
                throw ex.ToApiException("Failed to copy imported task to local cache", _logger);
            }
            try
            {
                // If the file was copied, delete the working import file
                // that we don't need anymore
                if (_fileAccessor.Exists(fromLocation))
                {
                    _fileAccessor.Delete(fromLocation);
                }
            }
            catch (Exception ex)
            {
                throw ex.ToApiException("Failed to delete working dictation file from local cache", _logger);
            }
        }

        /// <summary>
        /// Batch version of PrepareApiModel: the status and work-type texts for all models are
        /// loaded with one query each, keyed by distinct id, instead of one lookup per model. Names
        /// are filled before the base class runs.
        /// </summary>
        protected override void PrepareApiModels(List<Model.Task> apiModels, IUnitOfWork uow, IRepository<Data.Model.Task> repository)
        {
            Dictionary<Guid, string> statusLanguageCache = GenerateStatusLanguageCache(apiModels.Select(x => x.Status.Id).Distinct(), uow);
            Dictionary<Guid, string> workTypeNameCache = GenerateStatusWorkTypeCache(apiModels.Select(x => x.WorkTypeId).Distinct(), uow);

            apiModels.ForEach((x) => PopulateStatusUsingCache(x.Status, statusLanguageCache));
            apiModels.ForEach((x) => PopulateWorkTypeUsingCache(x, workTypeNameCache));

            base.PrepareApiModels(apiModels, uow, repository);
        }

        /// <summary>
        /// Fills only the fields that are still empty, so models already prepared by the batch path
        /// skip the per-model lookups. Work type is skipped when its id is Guid.Empty.
        /// </summary>
        protected override void PrepareApiModel(Model.Task apiModel, IUnitOfWork uow, IRepository<Data.Model.Task> repository)
        {
            if (string.IsNullOrEmpty(apiModel.Status.DisplayName))
            {
                PopulateStatus(apiModel.Status, uow);
            }

            if (apiModel.WorkTypeId != Guid.Empty && string.IsNullOrEmpty(apiModel.WorkTypeName))
            {
                PopulateWorkTypeName(apiModel, uow);
            }

            if (string.IsNullOrEmpty(apiModel.Action))
            {
                PopulateWorkFlowStepName(apiModel, uow);
            }

            if (string.IsNullOrEmpty(apiModel.DeadlineState))
            {
                PopulateDeadlineState(apiModel, uow);
            }

            base.PrepareApiModel(apiModel, uow, repository);
        }

        /// <summary>
        /// The display name is reset to empty first, so a missing LanguageText row leaves an empty
        /// string rather than null.
        /// </summary>
        private static void PopulateStatus(Model.Status status, IUnitOfWork uow)
        {
            status.DisplayName = string.Empty;
            var languageTextRepository = uow.GetRepository<LanguageText>();
            var langaugeText = languageTextRepository.GetById(status.Id);

            if (langaugeText != null)
            {
                status.DisplayName = langaugeText.Text;
            }
        }

        /// <summary>
        /// The step name comes from the cached task row's StepText; when the row or its text is
        /// missing, Action is left unchanged.
        /// </summary>
        private static void PopulateWorkFlowStepName(Model.Task task, IUnitOfWork uow)
        {
            var taskRepository = uow.GetRepository<Data.Model.Task>();

            var taskData = taskRepository.GetById(task.Id);
            if (taskData?.StepText != null)
            {
                task.Action = taskData.StepText.Text;
            }
        }

        /// <summary>
        /// The deadline state text comes from the cached task row's DeadlineStateText; when the row
        /// or its text is missing, DeadlineState is left unchanged.
        /// </summary>
        private static void PopulateDeadlineState(Model.Task task, IUnitOfWork uow)
        {
            var taskRepository = uow.GetRepository<Data.Model.Task>();

            var taskData = taskRepository.GetById(task.Id);
            if (taskData?.DeadlineStateText != null)
            {
                task.DeadlineState = taskData.DeadlineStateText.Text;
            }
        }

        /// <summary>
        /// Unlike PopulateStatus, this leaves WorkTypeName unchanged when no text is found.
        /// </summary>
        private static void PopulateWorkTypeName(Model.Task task, IUnitOfWork uow)
        {
            var languageTextRepository = uow.GetRepository<LanguageText>();
            var langaugeText = languageTextRepository.GetById(task.WorkTypeId);

            if (langaugeText?.Text != null)
            {
                task.WorkTypeName = langaugeText.Text;
            }
        }

        /// <summary>
        /// Ids missing from the cache get an empty display name rather than keeping an old value.
        /// </summary>
        private static void PopulateStatusUsingCache(Model.Status status, Dictionary<Guid, string> cache)
        {
            status.DisplayName = string.Empty;

            if (cache.ContainsKey(status.Id))
            {
                status.DisplayName = cache[status.Id];
            }
        }

        /// <summary>
        /// Ids missing from the cache, including Guid.Empty, get an empty work-type name.
        /// </summary>
        private static void PopulateWorkTypeUsingCache(Model.Task task, Dictionary<Guid, string> cache)
        {
            task.WorkTypeName = string.Empty;

            if (cache.ContainsKey(task.WorkTypeId))
            {
                task.WorkTypeName = cache[task.WorkTypeId];
            }
        }

        /// <summary>
        /// The Contains filter selects only the requested ids, so a single query fills the whole
        /// cache.
        /// </summary>
        private static Dictionary<Guid, string> GenerateStatusLanguageCache(IEnumerable<Guid> statusGuids, IUnitOfWork uow)
        {
            var languageTextRepository = uow.GetRepository<LanguageText>();
            return languageTextRepository.GetAll().Where(x => statusGuids.Contains(x.Id)).ToDictionary(x => x.Id, y => y.Text);
        }

        private static Dictionary<Guid, string> GenerateStatusWorkTypeCache(IEnumerable<Guid> workTypes, IUnitOfWork uow)
        {
            var languageTextRepository = uow.GetRepository<LanguageText>();
            return languageTextRepository.GetAll().Where(x => workTypes.Contains(x.Id)).ToDictionary(x => x.Id, y => y.Text);
        }

        /// <summary>
        /// taskParams itself must not be null. A present value is parsed with Guid.Parse, which
        /// throws on malformed text. A value that parses to Guid.Empty is reported the same as an
        /// absent one, so the method returns false.
        /// </summary>
        private static bool TryGetFormInstanceId(ITaskParameters taskParams, out Guid formInstanceId)
        {
            if (taskParams.CustomAttributes != null && taskParams.CustomAttributes.TryGetValue("BHFormInstanceId", out string value))
            {
                formInstanceId = Guid.Parse(value);
            }
            else
            {
                formInstanceId = Guid.Empty;
            }

            return formInstanceId != Guid.Empty;
        }

        /// <summary>
        /// Merges on the service using the ETag stored on the cached task, which the service may
        /// replace through the ref parameter. The cached task is updated only when the service
        /// succeeds and SkipMerge is set, marking it MergeActioned with the new ETag. In every
        /// other case the cache is left untouched and the service's result is returned.
        /// </summary>
        public bool Merge(Guid taskId, TaskMergeInfo taskMergeInfo)
        {
            if (taskMergeInfo == null) throw new ArgumentNullException(nameof(taskMergeInfo));

            try
            {
                using (IUnitOfWork uow = UowProvider.GetUnitOfWork(readOnly: true, commit: true))
                {
                    IRepository<Data.Model.Task> taskRepository = uow.GetRepository<Data.Model.Task>();

                    var task = taskRepository.GetById(taskId);
                    var eTag = task.ETag;
                    var successResult = _taskService.Value.Merge(taskId, taskMergeInfo, ref eTag);

                    // if actioned without merge, then we need to update the task
                    if (successResult && taskMergeInfo.SkipMerge)
                    {
                        task.Timestamp = _dateTimeWrapper.UtcNow;
                        task.ETag = eTag;
                        task.MergeActioned = true;

                        taskRepository.Update(task);
                        uow.Save();
                    }

                    return successResult;
                }

            }
            catch (Exception exception)
            {
                throw exception.ToApiException(string.Format("Failed to merge task {0}", taskId), _logger);
            }
        }
    }
}
