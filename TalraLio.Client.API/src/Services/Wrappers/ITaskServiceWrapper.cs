
/*
 * Declares task service calls that return data-layer M.Task values: create, lock and unlock,
 * lookups, workflow transitions, recall, split, merge and copy.
 */
namespace TalraLio.Client.API.Services.Wrappers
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
    using Task = TalraLio.Services.Common.Model.v2.Task;
    /// <summary>
    /// The public surface of <see cref="TaskServiceWrapper"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface ITaskServiceWrapper
    {
        M.Task Create(TaskCreationParams parameters);
        M.Task Lock(Guid taskId);
        M.Task Unlock(Guid taskId);
        M.Task GetById(Guid taskId);
        M.Task Preview(Guid taskId, int locale);
        M.Task TransitionStep(Guid taskGuid, Guid workflowGuid, Guid stepGuid, Guid optionId, string eTag);
        /// <summary>
        /// Takes the client TaskRecallRequest model and returns a string rather than a task.
        /// </summary>
        string Recall(Services.Models.TaskRecallRequest recallRequest);
        /// <summary>
        /// eTag is passed by ref, so the method can replace the caller's value. Merge takes it the
        /// same way, while CancelSplit and TransitionStep take it by value.
        /// </summary>
        Guid Split(Guid taskId, TaskSplitInfo splitInfo, ref string eTag);
        bool CancelSplit(Guid taskId, string eTag);
        M.Task GetArchived(Guid taskId, int? locale);
        void CopyTask(List<Guid> taskIds, Guid destinationFolderId);
        bool Merge(Guid taskId, TaskMergeInfo taskMergeInfo, ref string eTag);
    }
}
