/*
 * Uploads a locally edited task to the hub service and then tidies local records once the hub
 * accepts it. Each upload maps the local task to the service model, stamped with the current UTC
 * offset, and opens a hub session by create, split or update. Changed files can then be pushed
 * into that session before it is committed. Only after Commit returns without throwing are stored
 * performance records deleted, file and comment actions reset and files marked Remove deleted,
 * each helper using its own writable unit of work. Hub failures become API exceptions; file
 * failures are also published as upload-failure events before being rethrown.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using TalraLio.Client.API.Common.Events;
using TalraLio.Client.API.Configuration;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Replication.JobHandling;
using TalraLio.Client.API.Services.Providers;
using TalraLio.Client.API.Wrappers;
using TalraLio.Core;
using TalraLio.Services.Common.Interfaces;
using TalraLio.Client.API.Mapping;

namespace TalraLio.Client.API.Replication
{
    internal class TaskUploadProcessor : UploadProcessorBase<Task>, ITaskUploadProcessor
    {
        private readonly IHubServiceProvider _hubServiceProvider;
        private readonly IFileProcessor _fileProcessor;
        private readonly INotificationService _notificationService;
        private readonly IUnitOfWorkProvider _unitOfWorkProvider;
        private readonly ITimeZoneWrapper _timeZoneWrapper;

        public TaskUploadProcessor(IHubServiceProvider hubServiceProvider,
            IUnitOfWorkProvider unitOfWorkProvider,
            IFileProcessor fileProcessor, 
            ILogger logger,
            INotificationService notificationService, 
            ITimeZoneWrapper timeZoneWrapper) : base(logger)
        {
            _hubServiceProvider = hubServiceProvider;
            _unitOfWorkProvider = unitOfWorkProvider;
            _fileProcessor = fileProcessor;
            _notificationService = notificationService;
            _timeZoneWrapper = timeZoneWrapper;
        }

        /// <summary>
        /// Commits a task as a new creation, with no job, no file upload and no cancellation
        /// checks. Only performance data is cleared afterwards, so file and comment actions keep
        /// whatever values they had.
        /// </summary>
        public void SynchronousCommit(Task task)
        {
            var sTask = ConvertToServiceTask(task);
            var sessionId = CreateSession(sTask, SyncAction.Create);

            //Commit
            try
            {
                _hubServiceProvider.GetInstance().Commit(sessionId.Value);
            }
            catch (System.Exception ex)
            {
                throw ConvertToApiException(ex, $"Failed to commit task with session {sessionId}");
            }

            // Reached only when Commit did not throw, so if the commit fails the performance
            // records stay in the local store for a later attempt.
            ClearPerformanceDataAfterSuccessfulCommit(task);
        }

        /// <summary>
        /// Deletes the task's performance entries through one writable unit of work and saves once.
        /// When the task has none, no unit of work is opened. ToList hands the deleter a snapshot
        /// rather than the live collection.
        /// </summary>
        private void ClearPerformanceDataAfterSuccessfulCommit(Task task)
        {
            if (task.PerformanceData.Any())
            {
                using (var uow = _unitOfWorkProvider.GetUnitOfWork(treatAsWriteable: true, isReadOnly: false))
                {
                    ClearPerformanceData(uow, task.PerformanceData.ToList());

                    uow.Save();
                }
            }
        }


        /// <summary>
        /// Drives one job through the upload. Status moves from Uploading (only when files are
        /// sent) to Committing to Committed. Cancellation is checked before the session is opened
        /// and again before the commit. If CreateSession returns null, the method returns early and
        /// leaves the job status unchanged.
        /// </summary>
        public override void Update(Task task, Job job)
        {
            job.CancellationToken.ThrowIfCancellationRequested();

            var sTask = ConvertToServiceTask(task);
            var sessionId = CreateSession(sTask, (SyncAction)task.SyncAction, task.SplitTaskId);
            // A null id means the task's SyncAction was not Create, Split or Update, so there is
            // no session to upload into or commit.
            if (!sessionId.HasValue) return;

            // Files go up only when at least one has a pending action; an all-NoAction list skips
            // the Uploading status and the processor call.
            if (task.Files.Any(x => x.Action != FileSyncAction.NoAction))
            {
                try
                {
                    job.Status = JobStatus.Uploading;
                    _fileProcessor.Process(task.Files, sessionId.Value, task.TaskType, job.CancellationToken);
                }
                catch (FileException fe)
                {
                    // Publishes a per-file error event for listeners, then rethrows so the job
                    // still fails and no commit happens.
                    NotifyUploadFailure(fe.File, fe.ErrorCode);
                    throw;
                }
            }

            // Last cancellation check. Once Commit starts, the token is not consulted again, so a
            // committed session is always followed by the local tidy-up.
            job.CancellationToken.ThrowIfCancellationRequested();

            //Commit
            try
            {
                job.Status = JobStatus.Committing;
                _hubServiceProvider.GetInstance().Commit(sessionId.Value);
            }
            catch (System.Exception ex)
            {
                throw ConvertToApiException(ex, $"Failed to commit task with session {sessionId}");
            }

            // The three tidy steps run in this order, and each saves its own unit of work. If a
            // later step throws, the earlier steps stay saved.
            ClearPerformanceDataAfterSuccessfulCommit(task);
            TidyFilesAfterSuccessfulCommit(task);
            TidyCommentsAfterSuccessfulCommit(task);

            job.Status = JobStatus.Committed;
        }


        /// <summary>
        /// Resets comments whose action is Create or Update to NoAction and saves them. Comments
        /// with any other pending action keep it.
        /// </summary>
        private void TidyCommentsAfterSuccessfulCommit(Task task)
        {
            if (task.Comments.Any(f => f.Action != CommentSyncAction.NoAction))
                using (var uow = _unitOfWorkProvider.GetUnitOfWork(true, false))
                {
                    var commentRepo = uow.GetRepository<TaskComment>();

                    // Clear the action for comments that should now be Committed
                    var comments = task.Comments
                        .Where(c => c.Action == CommentSyncAction.Create || c.Action == CommentSyncAction.Update);

                    // The query is materialised first, so changing each comment's Action inside
                    // the loop cannot change which comments are visited.
                    foreach (var comment in comments.ToList())
                    {
                        comment.Action = CommentSyncAction.NoAction;
                        commentRepo.Update(comment);
                    }

                    uow.Save();
                }
        }

        /// <summary>
        /// After a commit, sets Add and Update files back to no action and deletes Remove files
        /// from the local store, all in one unit of work saved at the end. It is skipped entirely
        /// when every file is already NoAction.
        /// </summary>
        private void TidyFilesAfterSuccessfulCommit(Task task)
        {
            if (task.Files.Any(f => f.Action != FileSyncAction.NoAction))
                using (var uow = _unitOfWorkProvider.GetUnitOfWork(treatAsWriteable: true, isReadOnly: false))
                {
                    // Clear the action for files that should now be Committed
                    var files = task.Files
                        .Where(file => file.Action == FileSyncAction.Add || file.Action == FileSyncAction.Update).ToList();

                    _fileProcessor.ClearFileAction(uow, files);

                    // Now delete the files that were marked as Remove
                    var removeFiles = task.Files
                        .Where(file => file.Action == FileSyncAction.Remove).ToList();

                    _fileProcessor.RemoveFiles(uow, removeFiles);

                    // Remove deleted web files from the task too
                    foreach (var tf in removeFiles)
                    {
                        // Keeps the in-memory task in step with the store. The loop walks the
                        // separate removeFiles list, so task.Files is not modified while it is
                        // being enumerated.
                        task.Files.Remove(tf);
                    }

                    uow.Save();
                }
        }
        
        /// <summary>
        /// Chooses the hub call from the action and returns the session id it yields. Any exception
        /// raised inside the try, including the missing split id below, passes through
        /// ConvertToApiException with the action name in the message. Actions without a case fall
        /// through to return null.
        /// </summary>
        private System.Guid? CreateSession(TalraLio.Services.Common.Model.v2.Task task, SyncAction action, System.Guid? splitTaskId = null)
        {
            try
            {
                var hubService = _hubServiceProvider.GetInstance();

                switch (action)
                {
                    case SyncAction.Create:
                        return hubService.Create(task);
                    case SyncAction.Split:
                        // For a Split, we make an extra call so the Task ID (_instanceGuid) from the eClient can be
                        // stored against the Services Task ID, so when the Service needs to update the eClient, it can
                        // use this to find the Task
                        if (!splitTaskId.HasValue)
                        {
                            // Thrown inside the try block, so it reaches the caller via
                            // ConvertToApiException like hub errors.
                            throw new ApiException(ErrorCode.SyncSplitTaskIdNull);
                        }
                        return hubService.CreateSplit(splitTaskId.Value, task);
                    case SyncAction.Update:
                        return hubService.Update(task);
                }
            }
            catch (System.Exception ex)
            {
                throw ConvertToApiException(ex, $"Failed to {action:G} task {task.Id}");
            }

            return null;
        }

        private TalraLio.Services.Common.Model.v2.Task ConvertToServiceTask(Task task)
        {
            var model = task.Map<Task, TalraLio.Services.Common.Model.v2.Task>();
            // Whole minutes east of UTC at the moment of upload, so daylight saving in effect now
            // is included. For example, a zone at UTC+05:30 gives 330 and one at UTC-08:00 gives
            // -480.
            model.SourceTimezone = (int)_timeZoneWrapper.CurrentTimeZone.GetUtcOffset(System.DateTime.Now).TotalMinutes;
            return model;
        }

        private static void ClearPerformanceData(IUnitOfWork unitOfWork, IEnumerable<Performance> performances)
        {
            var performanceRepository = unitOfWork.GetRepository<Performance>();

            foreach (var performance in performances)
            {
                performanceRepository.Delete(performance);
            }
        }

        /// <summary>
        /// Publishes an update-error event carrying the task and the error code.
        /// </summary>
        public override void NotifyError(Task task, ErrorCode errorCode)
        {
            var eventPayload = new ModelUpdateErrorPayload<Task>
            {
                ErrorCode = errorCode,
                Model = task
            };
            _notificationService.Publish<ModelUpdateErrorEvent<Task>, ModelUpdateErrorPayload<Task>>(eventPayload);
        }

        /// <summary>
        /// Publishes a committed event carrying the task.
        /// </summary>
        public override void NotifyCommit(Task task)
        {
            var eventPayload = new ModelCommitedEventPayload<Task>
            {
                Model = task
            };
            _notificationService.Publish<ModelCommitedEvent<Task>, ModelCommitedEventPayload<Task>>(eventPayload);
        }

        /// <summary>
        /// Publishes an error event for one file rather than the whole task; Update calls it when
        /// the file processor throws a FileException.
        /// </summary>
        public void NotifyUploadFailure(TaskFile file, ErrorCode errorCode)
        {
            var eventPayload = new ModelUpdateErrorPayload<TaskFile>
            {
                Model = file,
                ErrorCode = errorCode
            };

            _notificationService.Publish<ModelUpdateErrorEvent<TaskFile>, ModelUpdateErrorPayload<TaskFile>>(eventPayload);
        }
    }
}
