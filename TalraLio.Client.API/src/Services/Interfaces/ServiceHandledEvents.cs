/*
 * Declares the delegate types that the service events use. Every handler takes the sender first.
 * Additions and updates carry full model objects, while deletions and removals carry only Guids.
 * The task added, updated and deleted handlers and both folder-membership handlers also take a
 * Guid updateId.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Interfaces
{
    public delegate void PrioritiesAddedHandler(object sender, IList<Priority> priority);

    public delegate void PrioritiesUpdatedHandler(object sender, IList<Priority> priority);

    public delegate void PrioritiesDeletedHandler(object sender, IList<Guid> priority);

    public delegate void TaskAddedHandler(object sender, IList<Model.Task> tasks, Guid updateId);

    /// <summary>
    /// Each folder key maps to the full task objects added to it, whereas the removal handler below
    /// maps folders to task Guids only.
    /// </summary>
    public delegate void TasksAddedToFoldersHandler(object sender, IDictionary<Folder, IList<Model.Task>> folderTasks, Guid updateId);

    public delegate void TasksRemovedFromFoldersHandler(object sender, IDictionary<Folder, IList<Guid>> folderTasks, Guid updateId);
    
    public delegate void TaskUpdatedHandler(object sender, IList<Model.Task> tasks, Guid updateId);

    public delegate void TaskDeletedHandler(object sender, IList<Guid> tasks, Guid updateId);

    public delegate void UpdateStartedHandler(object sender, UpdatePayload update);

    public delegate void UpdateCompleteHandler(object sender, UpdatePayload update);

    /// <summary>
    /// Errors arrive wrapped in a TaskErrorEventArgument rather than as a task list.
    /// </summary>
    public delegate void TaskUpdateErrorHandler(object sender, TaskErrorEventArgument args);

    public delegate void NewAttachmentsOnLockedTaskHandler(object sender, IList<Model.Task> task);

    public delegate void TaskCommittedHandler(object sender, TaskEventArgument task);

    public delegate void TasksSentHandler(object sender, IList<Model.Task> task);

    public delegate void TaskSentOfflineHandler(object sender, Model.Task task);

    public delegate void TaskSplitHandler(object sender, TaskSplitEventArgument task);

    public delegate void TaskMergeHandler(object sender, TaskMergeEventArgument task);

    /// <summary>
    /// SyncCompleted and SyncStarted pass a plain int timestamp rather than a DateTime.
    /// </summary>
    public delegate void SyncCompletedHandler(object sender, int timestamp);

    public delegate void SyncStartedHandler(object sender, int timestamp);

    /// <summary>
    /// Carries only the sender, with no detail of which rights changed.
    /// </summary>
    public delegate void RightsModifiedHandler(object sender);
}
