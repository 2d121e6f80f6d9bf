using System;
using System.Collections.Generic;

using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Core;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    /// <summary>
    /// One grid row wrapping a task model.
    /// </summary>
    public interface ITaskViewModel
    {
        /// <summary>
        /// Updates this view model with a model of the same type
        /// </summary>
        /// <param name="task">The task model</param>
        void Update(Task task);

        /// <summary>
        /// Date value used for default ordering.
        /// </summary>
        DateTime SortData { get; }

        /// <summary>
        /// The Task Guid.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// The Task ReferenceId.
        /// </summary>
        IReferenceIdViewModel ReferenceId { get; }

        /// <summary>
        /// The Task Title.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// The Author of the task
        /// </summary>
        Guid Author { get; }

        /// <summary>
        /// The name of the Author of the task
        /// </summary>
        string AuthorName { get; }

        /// <summary>
        /// The CompanyId that owns the Task.
        /// </summary>
        Guid ? CompanyId { get; }

        /// <summary>
        /// The creation date of the task.
        /// </summary>
        DateTime Created { get; }

        /// <summary>
        /// The sent date of the task.
        /// </summary>
        DateTimeOffset? Sent { get; }

        /// <summary>
        /// The date the task was completed.
        /// </summary>
        DateTime? Completed { get; }

        /// <summary>
        /// The current Status of the Task.
        /// </summary>
        IStatusViewModel Status { get; }

        /// <summary>
        /// Records information about how many times the task has been copied.
        /// </summary>
        ITaskCopiedViewModel Copied { get; }

        /// <summary>
        /// A property to say whether the task has attachments.
        /// </summary>
        IAttachmentCellViewModel HasAttachments { get; }

        /// <summary>
        /// A property that signifies whether the Task has attached comments.
        /// </summary>
        IHasCommentsViewModel HasComments { get; }

        /// <summary>
        /// The Task Type Id
        /// </summary>
        ITaskTypeViewModel TaskType { get; }

        /// <summary>
        /// The Next Step the Task will take when it is complete. Changing this value will re-submit the task.
        /// </summary>
        string Action { get; }

        /// <summary>
        /// The Workflow Template Id
        /// </summary>
        Guid Workflow { get; }

        /// <summary>
        /// The Workflow friendly name
        /// </summary>
        string WorkflowName { get; }

        /// <summary>
        /// The Workflow Step Id
        /// </summary>
        Guid WorkflowStep { get; }

        /// <summary>
        /// The Length of the Task formatted as hours:minutes:seconds
        /// </summary>
        string Length { get; }

        /// <summary>
        /// The Length of the Task in milliseconds
        /// </summary>
        long LengthLong { get; }

        /// <summary>
        /// The Task position within the unified list.
        /// </summary>
        long Position { get; }

        /// <summary>
        /// Whether the task is locked
        /// </summary>
        bool IsLocked { get; }

        /// <summary>
        /// Identify who locked the task
        /// </summary>
        Guid? LockedBy { get; }

        /// <summary>
        /// The name of the person who locked the task
        /// </summary>
        string LockedByName { get; }

        /// <summary>
        /// Identify who submitted the task
        /// </summary>
        Guid? SubmittedBy { get; }

        /// <summary>
        /// The name of the person who submitted the task
        /// </summary>
        string SubmittedByName { get; }

        /// <summary>
        /// The date upon which the task must be completed
        /// </summary>
        DateTime? RequiredBy { get; }

        /// <summary>
        /// The date and time that the task must be started by
        /// </summary>
        DateTime? StartBy { get; }

        /// <summary>
        /// Deadline state as display text.
        /// </summary>
        string DeadlineState { get; }

        /// <summary>
        /// An ViewModel describing the estimated effort of the Task.
        /// </summary>
        IEffortViewModel EffortEstimate { get; }

        /// <summary>
        /// The information required to display a escalation indicator icon if required.
        /// </summary>
        IEscalateIndicatorViewModel EscalateIndicator { get; }

        /// <summary>
        /// All the custom attributes applied to this task.
        /// </summary>
        IDictionary<string, string> CustomAttributes { get; }

        /// <summary>
        /// A property to say whether a task failed.
        /// </summary>
        bool Failed { get; }

        /// <summary>
        /// A property to display the failure reason for the task. Will be an ErrorCode.
        /// </summary>
        ErrorCode? FailureReason { get; }

        /// <summary>
        /// Looks up a value by key, which the grid uses for dynamic columns.
        /// </summary>
        string this[string key] { get; }

        IPriorityViewModel Priority { get; set; }

        /// <summary>
        /// The underlying model of this ViewModel
        /// </summary>
        Task TaskModel { get; }

        /// <summary>
        /// External ID of this task.
        /// </summary>
        string ExternalId { get; }

        /// <summary>
        /// The number of pages in the attachment
        /// </summary>
        int? AttachmentPageCount { get; }

        /// <summary>
        /// The job title of the user that created this task
        /// </summary>
        string AuthorJobTitle { get; }

        /// <summary>
        /// The company department of the user that created this task
        /// </summary>
        string AuthorDepartmentName { get; }

        /// <summary>
        /// The company office name of the user that created this task.
        /// </summary>
        string AuthorOffice { get; }

        /// <summary>
        /// Confidential indicator cell for the task.
        /// </summary>
        IProtectCellViewModel Confidential { get; }

        /// <summary>
        /// The grouping id for tasks that were created at the same time
        /// </summary>
        string GroupTaskIdentifier { get; }

        /// <summary>
        /// Entity tag of the task model.
        /// </summary>
        string ETag { get; }
    }
}
