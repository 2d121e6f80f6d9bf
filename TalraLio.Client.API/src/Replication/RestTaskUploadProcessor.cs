using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Configuration;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Replication.JobHandling;
using TalraLio.Client.API.Services.Wrappers;
using TalraLio.Core;
using TalraLio.Client.API.Common.Events;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Wrappers;
using TalraLio.Services.Common;
using TalraLio.Services.Common.Model;
using TalraLio.Services.Common.Model.v2;
using Task = TalraLio.Client.API.Data.Model.Task;
using CustomAttribute = TalraLio.Services.Common.Model.CustomAttribute;

namespace TalraLio.Client.API.Replication
{
    /// <summary>
    /// Uploads tasks through the REST service, which only creates and modifies; splits and other
    /// actions are rejected before anything is sent.
    /// </summary>
    class RestTaskUploadProcessor : TaskUploadProcessorBase
    {
        private IRestTaskServiceWrapper _restTaskService;
        readonly IRestFileProcessor _fileProcessor;
        readonly IUnitOfWorkProvider _unitOfWorkProvider;

        public RestTaskUploadProcessor(IRestTaskServiceWrapper restTaskService, IUnitOfWorkProvider unitOfWorkProvider, IRestFileProcessor fileProcessor, ILogger logger, INotificationService notificationService)
            : base(unitOfWorkProvider, notificationService, fileProcessor, logger)
        {
            _restTaskService = restTaskService ?? throw new ArgumentNullException(nameof(restTaskService));
            _fileProcessor = fileProcessor;
            _unitOfWorkProvider = unitOfWorkProvider;
        }

        public override void Update(Task task, Job job)
        {
            if (task.SyncAction == (int)SyncAction.None)
            {
                return;
            }

            // Any action other than Create or Modify is logged and thrown here, so nothing reaches
            // the service for it.
            if (task.SyncAction != (int)SyncAction.Create && task.SyncAction != (int)SyncAction.Update)
            {
                Logger.Error("Action not supported by the rest upload processor. TaskId: {TaskId}, Action: {Action}", task.Id, task.SyncAction);
                throw new InvalidOperationException("Rest service only supports creating and updating tasks.");
            }

            // For a modified task, files are processed before the update so the server already
            // holds them when the task is committed.
            if (task.SyncAction == (int)SyncAction.Update)
            {
                ProcessFiles(task, job);
            }

            job.CancellationToken.ThrowIfCancellationRequested();

            try
            {
                job.Status = JobStatus.Committing;

                if (task.SyncAction == (int)SyncAction.Create)
                {
                    var taskCreationParams = 
                    new TaskCreationParams
                    {
                        Id = task.Id,
                        Author = task.Author,
                        CreationTime = new DateTimeOffset(task.Created.Year, task.Created.Month, task.Created.Day, task.Created.Hour, task.Created.Minute, task.Created.Second, 0, TimeSpan.FromMinutes(task.CreatedOffset)),
                        Priority = task.Priority,
                        // RequiredBy is stored in UTC, so it is sent with no offset, as an update sends it.
                        RequiredBy = task.RequiredBy.HasValue ? new DateTimeOffset(task.RequiredBy.Value.Year, task.RequiredBy.Value.Month, task.RequiredBy.Value.Day, task.RequiredBy.Value.Hour, task.RequiredBy.Value.Minute, task.RequiredBy.Value.Second, 0, TimeSpan.Zero) : (DateTimeOffset?) null,
                        TaskType = (TalraLio.NetCommon.TaskType) task.TaskType,
                        Title = task.Title,
                        Workflow = task.Workflow,
                        WorkType = task.WorkType,
                        FormInstanceId = MapFormInstance(task),
                        CustomAttributes = MapCustomAttributes(task.CustomAttributes)
                    };

                    var taskCreationResult = _restTaskService.Create(taskCreationParams);

                    task.ETag = taskCreationResult.ETag;
                    // Requires exactly one TaskAttachment file and exactly one file in the
                    // creation result; Single throws otherwise, and the exception is converted
                    // below.
                    var voiceFile = task.Files.Single(f => f.Type == TaskFileType.TaskAttachment);
                    // The cache takes the created copy's ETag at once: the server's push of that copy (a draft
                    // until the update below) is then the copy the local change was made from, and leaves it.
                    // Its voice file is kept under the server's id, as an added file is (RestFileProcessor):
                    // the clean-up after the commit updates it by that id.
                    using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork(readOnly: true, commit: true))
                    {
                        unitOfWork.GetRepository<Task>().GetById(task.Id).ETag = task.ETag;
                        var files = unitOfWork.GetRepository<TalraLio.Client.API.Data.Model.TaskFile>();
                        files.Delete(voiceFile);
                        voiceFile.Action = TaskFileAction.Upload;
                        voiceFile.Version = 2;
                        voiceFile.Id = taskCreationResult.Files.Single().Id;
                        voiceFile.Task = null;
                        files.Add(voiceFile);
                        unitOfWork.Save();
                    }

                    // Files for a new task are processed only after creation, because the
                    // attachment id comes from the creation result.
                    ProcessFiles(task, job);
                }

                // Runs for both Create and Modify so the task is updated after its files are
                // uploaded.
                _restTaskService.Update(task);
            }
            catch (Exception e)
            {
                throw ConvertToApiException(e, string.Format("Failed to update task with id: {0}", task.Id));
            }
            
            // Perform clean up before completion event
            CleanUpAfterCommit(task);

            job.Status = JobStatus.Committed;
        }

        private static Guid? MapFormInstance(Task task)
        {
            var formInstanceAttribute = task.CustomAttributes.FirstOrDefault(ca => ca.Name == "BHFormInstanceId")?.Value;
            // A missing, unparsable or empty-guid attribute all map to null.
            return Guid.TryParse(formInstanceAttribute, out var formInstanceId) && formInstanceId != Guid.Empty ? formInstanceId : (Guid?) null;
        }

        void ProcessFiles(Task task, Job job)
        {
            // Filter files that need uploading or removing.
            try
            {
                // Only Add, Upload and Delete are sent (an Add is created on the files API and takes
                // the server's id); files marked Remove are left for clean-up after the commit.
                var filesToProcess = task.Files.Where(f => f.Action == TaskFileAction.Add || f.Action == TaskFileAction.Upload || f.Action == TaskFileAction.Delete);

                if (!filesToProcess.Any())
                {
                    return;
                }

                // Set current job state
                job.Status = JobStatus.Uploading;

                _fileProcessor.Process(filesToProcess, task.TaskType, job.CancellationToken);
            }
            catch (FileException fe)
            {
                // Failed to upload file send notification
                NotifyUploadFailure(fe.File, fe.ErrorCode);
                throw;
            }
            
        }

        private IEnumerable<CustomAttribute> MapCustomAttributes(ICollection<TaskCustomAttribute> customAttributes)
        {
            // The form instance goes as the task's FormInstance (MapFormInstance), not as a "field_" data field.
            return customAttributes.Where(x => x.Name != "BHFormInstanceId").Select(x => new CustomAttribute
                                                {
                                                    AttributeName = (x.Name.StartsWith("profiling_") || x.Name.StartsWith("field_")) ? x.Name : "field_" + x.Name, 
                                                    AttributeValue = x.Value
                                                });
        }
    }
}
