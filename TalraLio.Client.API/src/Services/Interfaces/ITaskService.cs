/*
 * Covers the task lifecycle on the client: create, open, update, commit, recall, unlock, cancel
 * and delete, plus lookups by id, folder, state or search parameters. It also handles retries of
 * failed sends, workflow option selection, split and merge. Twelve events report additions,
 * updates, deletions, commits, sends, offline sends, splits, merges, new attachments on locked
 * tasks, and upload or update errors. Task here is the model alias, so members returning Task hand
 * back a task object, not an awaitable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Model;
using TalraLio.NetCommon;
using TalraLio.Services.Common.Model;
using TalraLio.Services.Common.Model.Search;
using Priority = TalraLio.Client.API.Model.Priority;
using Task = TalraLio.Client.API.Model.Task;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface ITaskService : IClientService
    {
        event AttachmentUploadErrorHandler AttachmentUploadErrors;

        event TaskAddedHandler TasksAdded;

        event TaskUpdatedHandler TasksUpdated;

        event TaskDeletedHandler TasksDeleted;

        event TaskUpdateErrorHandler TaskUpdateErrors;

        event TaskCommittedHandler TaskCommitted;

        event TasksSentHandler TasksSent;

        event TaskSentOfflineHandler TaskSentOffline;

        event TaskSplitHandler TaskSplit;

        event TaskMergeHandler TaskMerge;

        event NewAttachmentsOnLockedTaskHandler NewAttachmentsOnLockedTask;
        
        event FileUploadErrorHandler FileUploadErrors;

        Task SynchronousCreate(TaskType type, ITaskParameters parameters);
        
        /// <summary>
        /// parameters may be omitted and is then null, while SynchronousCreate takes parameters
        /// without a default.
        /// </summary>
        Task Create(TaskType type, ITaskParameters parameters = null);
        
        Task Open(Guid taskId);

        void Update(Task task);

        void Commit(Task task);

        void Recall(Task task);
        
        void Unlock(Guid taskId);

        Task Delete(Guid taskId);
        
        void Cancel(Task task);

        Task GetById(Guid taskId);

        Task Retrieve(Guid taskId);

        void AddDestination(IEnumerable<Task> tasks, Guid targetFolderId);

        /// <summary>
        /// SelectOption, Split and CancelSplit each take an eTag string alongside the task id.
        /// </summary>
        void SelectOption(Guid taskId, Guid workflowId, Guid stepId, Guid optionId, string eTag);
        
        ICollection<Task> GetTasksInFolder(Guid folderId);
        
        ICollection<Task> GetTasksInFolderByState(Guid folderId, Guid dictationState);

        /// <summary>
        /// Takes IQueryable&lt;Guid&gt; rather than a list, so the ids can come from a deferred
        /// query.
        /// </summary>
        ICollection<Task> GetTasks(IQueryable<Guid> taskIds);
        
        /// <summary>
        /// total is the match count reported by the search, separate from the returned collection;
        /// useConverter defaults to false.
        /// </summary>
        ICollection<Task> GetTasks(TaskSearchParams searchParams, out int total, bool useConverter = false);

        /// <summary>
        /// locale is nullable here, while Preview takes a plain int.
        /// </summary>
        Task GetArchivedTask(Guid taskId, int? locale);

        void Retry(Guid taskId);

        void RetryAllFailed();
        
        /// <summary>
        /// Two overloads give options either for an existing task or for a task type, each for a
        /// given user id.
        /// </summary>
        TaskOptions GetTaskOptions(Task task, Guid userId);

        TaskOptions GetTaskOptions(TaskType type, Guid userId);

        bool HasPendingUpdate(Guid taskId);

        ICollection<Task> GetTasksRequiringRecovery();

        Task GetTask(Guid taskId);

        Task Preview(Guid taskId, int locale);

        void CommitTasks(IEnumerable<Task> tasks);
        /// <summary>
        /// Split returns a nullable Guid, so callers have to handle null, while CancelSplit and
        /// Merge return only a bool.
        /// </summary>
        Guid? Split(Guid taskId, TaskSplitInfo taskSplitInfo, string eTag);
        bool CancelSplit(Guid taskId, string eTag);

        /// <summary>
        /// Retrieves a task suitable for use with StreamingTaskCreator methods.
        /// Returns null if offline.
        /// </summary>
        Task GetLocalTask(Guid taskId);

        bool Merge(Guid taskId, TaskMergeInfo taskMergeInfo);

        /// <summary>
        /// Creates a task as Create does and also hands back the options it was created with (017 recorder:
        /// an imported or new dictation is opened with them).
        /// </summary>
        Task Create(TaskType type, out TaskOptions taskOptions, ITaskParameters parameters);
    }
}
