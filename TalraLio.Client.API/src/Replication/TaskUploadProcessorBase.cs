/*
 * Holds the post-commit bookkeeping and event publishing shared by the task upload processors. A
 * subclass's Update calls CleanUpAfterCommit once the server has accepted the task and before it
 * sets the job to Committed. CleanUpAfterCommit clears the task's performance records, then
 * settles file actions, then settles comment actions. Each step uses its own unit of work and
 * saves it on its own, so a failure in a later step leaves the earlier steps saved. The Notify
 * methods publish commit, task error and file upload error events through the notification
 * service.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ServiceModel.Channels;
using TalraLio.Client.API.Common.Events;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Replication.JobHandling;
using TalraLio.Core;

namespace TalraLio.Client.API.Replication
{
    abstract class TaskUploadProcessorBase : UploadProcessorBase<Task>
    {
        private readonly IFileProcessor _fileProcessor;
        private readonly INotificationService _notificationService;
        private readonly IUnitOfWorkProvider _unitOfWorkProvider;

        protected TaskUploadProcessorBase(IUnitOfWorkProvider unitOfWorkProvider, INotificationService notificationService, IFileProcessor fileProcessor, ILogger logger) : base(logger)
        {
            _fileProcessor = fileProcessor;
            _notificationService = notificationService;
            _unitOfWorkProvider = unitOfWorkProvider;
        }
        
        /// <summary>
        /// Call this only after a successful commit, because it treats every pending file and
        /// comment action as done on the server; calling it earlier would drop local changes that
        /// were never sent.
        /// </summary>
        protected void CleanUpAfterCommit(Task task)
        {
            ClearPerformanceDataAfterSuccessfulCommit(task);

            TidyFilesAfterSuccessfulCommit(task);

            TidyCommentsAfterSuccessfulCommit(task);
        }

        private void ClearPerformanceDataAfterSuccessfulCommit(Task task)
        {
            // An empty performance collection returns here without opening a unit of work.
            if (!task.PerformanceData.Any())
            {
                return;
            }

            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork())
            {
                var repository = unitOfWork.GetRepository<Performance>();

                foreach (var performance in task.PerformanceData)
                {
                    repository.Delete(performance);
                }

                unitOfWork.Save();
            }
        }

        private void TidyCommentsAfterSuccessfulCommit(Task task)
        {
            //Check we have some comments that need tidying.
            if (task.Comments.All(f => f.Action == TaskCommentAction.None))
            {
                // All is also true for an empty comment list, so a task with no comments, or with
                // none pending, skips the unit of work.
                return;
            }

            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork())
            {
                //Get our comments
                var commentRepository = unitOfWork.GetRepository<TaskComment>();

                //All we need to do is set them to None
                var commentsToTidy = task.Comments.Where(c => c.Action == TaskCommentAction.Create || c.Action == TaskCommentAction.Edit).ToList();

                // Create and Edit comments stay in the local store and are only marked None, so
                // they no longer count as pending.
                foreach (var commentToTidy in commentsToTidy)
                {
                    commentToTidy.Action = TaskCommentAction.None;
                    commentRepository.Update(commentToTidy);
                }

                // Deleted comments are gone from the server: remove them, as deleted files are.
                foreach (var deleted in task.Comments.Where(c => c.Action == TaskCommentAction.Delete).ToList())
                {
                    // A comment marked Delete is removed from the repository and from
                    // task.Comments. The ToList snapshot above lets this loop change task.Comments
                    // without enumerating the collection it edits.
                    commentRepository.Delete(deleted);
                    task.Comments.Remove(deleted);
                }

                unitOfWork.Save();
            }
        }

        private void TidyFilesAfterSuccessfulCommit(Task task)
        {
            // Check any files need to be cleaned up.
            if (task.Files.All(f => f.Action == TaskFileAction.None))
            {
                // As with comments, an empty file list counts as all None and returns here.
                return;
            }

            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork())
            {
                // Re-set all updated and read files to None, these will have been successful,
                var files = task.Files.Where(f => f.Action == TaskFileAction.Add || f.Action == TaskFileAction.Upload || f.Action == TaskFileAction.Delete).ToList();

                // Files marked Add, Upload or Delete stay in the database. ClearFileAction gets
                // the same unit of work, so its changes are saved together with the removals
                // below.
                _fileProcessor.ClearFileAction(unitOfWork, files);

                // Remove all deleted files from the database
                var delete = task.Files.Where(f => f.Action == TaskFileAction.Remove).ToList();

                _fileProcessor.RemoveFiles(unitOfWork, delete);

                // Remove from object graph
                foreach (var file in delete)
                {
                    // Removed files are also taken out of the in-memory task, so the caller's
                    // object matches the database after Save.
                    task.Files.Remove(file);
                }

                unitOfWork.Save();
            }
        }

        /// <summary>
        /// Publishes the failure against the whole task, unlike NotifyUploadFailure, which reports
        /// a single file.
        /// </summary>
        public override void NotifyError(Task task, ErrorCode errorCode)
        {
            _notificationService.Publish<ModelUpdateErrorEvent<Task>, ModelUpdateErrorPayload<Task>>(new ModelUpdateErrorPayload<Task> {  ErrorCode = errorCode, Model = task });
        }

        public override void NotifyCommit(Task task)
        {
            _notificationService.Publish<ModelCommitedEvent<Task>, ModelCommitedEventPayload<Task>>(new ModelCommitedEventPayload<Task> { Model = task});
        }

        /// <summary>
        /// This is public so the subclasses' ProcessFiles can report the file carried by a
        /// FileException before rethrowing it.
        /// </summary>
        public void NotifyUploadFailure(TaskFile file, ErrorCode errorCode)
        {
            _notificationService.Publish<ModelUpdateErrorEvent<TaskFile>, ModelUpdateErrorPayload<TaskFile>>(new ModelUpdateErrorPayload<TaskFile> { Model = file, ErrorCode = errorCode });
        }
    }
}
