/*
 * Uploads a local task through the hub service inside a session. The task is mapped to the service
 * model, and a session is opened with Create, CreateSplit or Update depending on the task's sync
 * action. Pending files are then processed and the session is committed. The job status moves to
 * Uploading when there are files, then to Committing, then to Committed. The base-class cleanup
 * runs only after Commit returns. Cancellation is checked before the session is opened and again
 * before Commit, so a job cancelled before either check does not commit.
 */
using System;
using System.Linq;
using TalraLio.Client.API.Configuration;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Replication.JobHandling;
using TalraLio.Client.API.Services.Providers;
using TalraLio.Client.API.Wrappers;
using TalraLio.Core;
using TalraLio.Client.API.Common.Events;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Logging;
using TalraLio.Services.Common.Model;
using TalraLio.Services.Common.Model.v2;
using TalraLio.Client.API.Mapping;
using Task = TalraLio.Client.API.Data.Model.Task;

namespace TalraLio.Client.API.Replication
{
    class  WcfTaskUploadProcessor : TaskUploadProcessorBase
    {
        private readonly IHubServiceProvider _hubServiceProvider;
        private readonly ITimeZoneWrapper _timeZoneWrapper;
        private readonly IRestFileProcessor _fileProcessor;

        public WcfTaskUploadProcessor(IHubServiceProvider hubServiceProvider, IUnitOfWorkProvider unitOfWorkProvider, IRestFileProcessor fileProcessor, ILogger logger, INotificationService notificationService, ITimeZoneWrapper timeZoneWrapper) : base(unitOfWorkProvider, notificationService, fileProcessor, logger)
        {
            _hubServiceProvider = hubServiceProvider;
            _timeZoneWrapper = timeZoneWrapper;
            _fileProcessor = fileProcessor;
        }

        /// <summary>
        /// Upload the task and the associated action to the service. Create, split and update.
        /// </summary>
        /// <param name="task">Task to upload</param>
        /// <param name="job">Replication job associated with this action</param>
        public override void Update(Task task, Job job)
        {
            job.CancellationToken.ThrowIfCancellationRequested();

            var serviceTask = ConvertToServiceTask(task);

            // SplitTaskId is used only for a Split; the stored sync action int is cast straight to
            // the enum.
            var sessionId = CreateSession(serviceTask, (SyncAction)task.SyncAction, task.SplitTaskId);

            // A null id means the sync action matched no session case, that is anything other than
            // Create, Split or Update. In that case nothing is uploaded, committed or cleaned up,
            // and the job status is left unchanged.
            if (!sessionId.HasValue)
            {
                return;
            }

            // Process any files that need uploading
            ProcessFiles(task, job);

            job.CancellationToken.ThrowIfCancellationRequested();

            try
            {
                job.Status = JobStatus.Committing;

                // Commit uses the session id from CreateSession. If it fails, the exception is
                // wrapped by ConvertToApiException and CleanUpAfterCommit is skipped, so the local
                // file and comment actions stay pending.
                _hubServiceProvider.GetInstance().Commit(sessionId.Value);
            }
            catch (Exception e)
            {
                throw ConvertToApiException(e, string.Format("Failed to commit task with session {0}", sessionId));
            }

            // Perform clean up before completion event
            CleanUpAfterCommit(task);

            job.Status = JobStatus.Committed;
        }

        /// <summary>
        /// Upload any files and remove any deleted files
        /// </summary>
        /// <param name="task">Task holding the files</param>
        /// <param name="job">Replication job associated with this action</param>
        void ProcessFiles(Task task, Job job)
        {
            // Filter files that need uploading or removing.
            try
            {
                // Every file whose action is not None goes to the file processor, including files
                // marked Remove. The query is lazy, so Any and Process each enumerate task.Files.
                var filesToProcess = task.Files.Where(x => x.Action != TaskFileAction.None);

                if (!filesToProcess.Any())
                {
                    return;
                }
                
                // Set current job state
                job.Status = JobStatus.Uploading;

                // A FileException from Process is published for its file and then rethrown, so
                // Update stops before Commit.
                _fileProcessor.Process(filesToProcess, task.TaskType, job.CancellationToken);
            }
            catch (FileException fe)
            {
                // Failed to upload file send notification
                NotifyUploadFailure(fe.File, fe.ErrorCode);
                throw;
            }
        }

        private Guid? CreateSession(TalraLio.Services.Common.Model.v2.Task task, SyncAction action, Guid? splitTaskId = null)
        {
            try
            {
                var hubServiceClient = _hubServiceProvider.GetInstance();

                switch (action)
                {
                    case SyncAction.Create:
                        return hubServiceClient.Create(task);

                    case SyncAction.Split:
                        // A missing split id throws inside the try, so this exception also passes
                        // through ConvertToApiException below.
                        if (!splitTaskId.HasValue)
                        {
                            throw new ApiException(ErrorCode.SplitTaskIdNotSet);
                        }

                        return hubServiceClient.CreateSplit(splitTaskId.Value, task);

                    case SyncAction.Update:
                        return hubServiceClient.Update(task);
                }
            }
            catch (Exception e)
            {
                // The action is formatted with G, which gives its enum name, for example "Failed
                // to Split task" followed by the task id.
                throw ConvertToApiException(e, string.Format("Failed to {0:G} task {1}", action, task.Id));
            }

            return null;
        }

        private TalraLio.Services.Common.Model.v2.Task ConvertToServiceTask(Task task)
        {
            var serviceTask = task.Map<Task, TalraLio.Services.Common.Model.v2.Task>();

            // SourceTimezone is the machine's current UTC offset in minutes at upload time, with
            // daylight saving applied for the present moment. For example, UTC+01:00 gives 60 and
            // UTC-05:00 gives -300.
            serviceTask.SourceTimezone = (int)_timeZoneWrapper.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalMinutes;

            return serviceTask;
        }
    }
}
