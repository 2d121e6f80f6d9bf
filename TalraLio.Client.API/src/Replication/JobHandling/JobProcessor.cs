using System;
using System.Linq;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Logging;
using TalraLio.Core;
using TalraLio.Rest.Client.Common;
using Unity;
using TaskModel = TalraLio.Client.API.Data.Model.Task;

namespace TalraLio.Client.API.Replication.JobHandling
{
    /// <summary>
    /// Runs one replication job: reads the job's entity as it is now in the local cache and hands it
    /// to the upload processor of the task service in use (REST or WCF, as the settings say). An
    /// error the upload processor counts as passing (connection, server load) asks for a retry; any
    /// other error is kept on the cached task (Failed, with its error code and message), reported, and
    /// the job ends.
    /// </summary>
    internal class JobProcessor : IJobProcessor
    {
        private readonly IUnitOfWorkProvider _unitOfWorkProvider;
        private readonly IApiClientSettingsProvider _settingsProvider;
        private readonly IUnityContainer _container;
        private readonly ILogger _logger;

        public bool Retry { get; private set; }

        public JobProcessor(IUnitOfWorkProvider unitOfWorkProvider, IApiClientSettingsProvider settingsProvider, IUnityContainer container, ILogger logger)
        {
            _unitOfWorkProvider = unitOfWorkProvider ?? throw new ArgumentNullException(nameof(unitOfWorkProvider));
            _settingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
            _container = container ?? throw new ArgumentNullException(nameof(container));
            _logger = logger;
        }

        public void Process(UpdateTaskJob job)
        {
            if (job == null) throw new ArgumentNullException(nameof(job));
            Retry = false;

            TaskModel task = ReadTask(job.Id);
            // Nothing left to send: the task was removed (what is already sent has no sync action).
            if (task == null)
            {
                job.Status = JobStatus.Committed;
                return;
            }

            IUploadProcessor<TaskModel> uploadProcessor = _settingsProvider.IsRestTaskService
                ? (IUploadProcessor<TaskModel>)_container.Resolve<RestTaskUploadProcessor>()
                : _container.Resolve<TaskUploadProcessor>();

            try
            {
                uploadProcessor.Update(task, job);
                job.Status = JobStatus.Committed;
                uploadProcessor.NotifyCommit(task);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var errorCode = (ex as ApiException)?.ErrorCode ?? (ex as FileException)?.ErrorCode ?? ErrorCode.Unknown;
                _logger?.Error(ex, "Upload of task {TaskId} failed with {ErrorCode}", task.Id, errorCode);
                job.Status = JobStatus.Pending;
                Retry = !uploadProcessor.IsErrorFatal(errorCode);
                if (!Retry)
                {
                    MarkFailed(task.Id, errorCode, ex.Message);
                    uploadProcessor.NotifyError(task, errorCode);
                }
            }
        }

        /// <summary>
        /// The task's failed upload, kept in the cache as the task list reads it (Failed, with the error) and
        /// as TaskService.Retry / RetryAllFailed find it.
        /// </summary>
        private void MarkFailed(Guid id, ErrorCode errorCode, string message)
        {
            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork(commit: true))
            {
                var repository = unitOfWork.GetRepository<TaskModel>();
                var task = repository.GetById(id);
                if (task == null) return;
                task.SyncStatus = TaskSyncStatus.Failed;
                // No longer committed: it waits for the user's retry (RetryAllFailed takes the failed tasks not committed).
                task.DoCommit = false;
                task.SyncErrorCode = (int)errorCode;
                task.SyncErrorMessage = message;
                repository.Update(task);
                unitOfWork.Save();
            }
        }

        private TaskModel ReadTask(Guid id)
        {
            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork(false))
            {
                var task = unitOfWork.GetRepository<TaskModel>().GetAll().SingleOrDefault(x => x.Id == id);
                if (task != null)
                {
                    // Read while the unit of work is open: the upload reads them afterwards.
                    task.Files?.Select(f => f.AuxFileData).ToList();
                    task.Comments?.ToList();
                    task.PerformanceData?.ToList();
                    task.CustomAttributes?.ToList();
                    task.Folders?.ToList();
                    task.DeadlineEntries?.ToList();
                }
                return task;
            }
        }
    }
}
