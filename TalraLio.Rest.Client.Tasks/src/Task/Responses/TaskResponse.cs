using System;
using System.Collections.Generic;
using TalraLio.Rest.Client.Tasks.Models.Task.Enums;

namespace TalraLio.Rest.Client.Tasks.Models.Task.Responses
{
    /// <summary>
    /// Represents a Task - the central element within the TalraLio application.
    /// </summary>
    public class TaskResponse
    {
        /// <summary>
        /// Type of the task.
        /// </summary>
        public TaskType Type { get; set; }

        /// <summary>
        /// Display name of the task.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Parameter that determines the current state of the Task.
        /// </summary>
        public TaskState State { get; set; }

        /// <summary>
        /// Locking details of the task.
        /// </summary>
        public LockReference Lock { get; set; }

        /// <summary>
        /// Original author of the task.
        /// </summary>
        public UserReference Author { get; set; }

        /// <summary>
        /// The user who dictated the task.
        /// </summary>
        public UserReference SubmittedBy { get; set; }

        /// <summary>
        /// Date by when the task needs to be completed by.
        /// </summary>
        public DateTimeOffset? RequiredBy { get; set; }

        /// <summary>
        /// A reference to the workflow the task is assigned to.
        /// During transcription, this represents the workflow status of the task.
        /// </summary>
        public WorkflowReference Workflow { get; set; }

        /// <summary>
        /// A reference to the form which the task will be transcribed into.
        /// </summary>
        public WorkTypeReference WorkType { get; set; }

        /// <summary>
        /// Details of the priority the Task possesses.
        /// </summary>
        public PriorityReference Priority { get; set; }

        /// <summary>
        /// A collection of links attached to the task. 
        /// </summary>
        public ICollection<LinkReference> Links { get; set; }

        /// <summary>
        /// A collection file attachments present within the task.
        /// </summary>
        public ICollection<FileReference> Files { get; set; }

        /// <summary>
        /// A collection of comments live within the task.
        /// </summary>
        public ICollection<CommentReference> Comments { get; set; }

        /// <summary>
        /// A collection of data fields entered as part of the task's transcription.
        /// </summary>
        public ICollection<DataField> DataFields { get; set; }

        /// <summary>
        /// Unique identifier of the task.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Alphanumeric unique identifier of the task.
        /// </summary>
        public string RefId { get; set; }

        /// <summary>
        /// Unique identifier of a parent task this task belongs to.
        /// </summary>
        public Guid? ParentId { get; set; }

        /// <summary>
        /// Alphanumeric identifier of a parent task this task belongs to.
        /// </summary>
        public string ParentRefId { get; set; }

        /// <summary>
        /// Unique identifier of the Task Group this task belongs to.
        /// If ParentId is populated, this task is grouped within.
        /// </summary>
        public Guid? GroupId { get; set; }

        /// <summary>
        /// Indicates whether the task is part of a group in which all the tasks should be processed at the same time.
        /// </summary>
        public string GroupRefId { get; set; }

        /// <summary>
        /// Creation date of the task. This will always indicate 'now' of Task's submission time.
        /// </summary>
        public DateTimeOffset Created { get; set; }

        /// <summary>
        /// The user who opened the task.
        /// </summary>
        public UserReference CreatedBy { get; set; }

        /// <summary>
        /// Sent date of the task if available.
        /// </summary>
        public DateTimeOffset? Sent { get; set; }

        /// <summary>
        /// Completion date of the task. This will only remain populated when the task is completed, but not archived.
        /// </summary>
        public DateTimeOffset? Completed { get; set; }

        /// <summary>
        /// A version reference of a form. This is automatically selected from the WorkType.
        /// This will not always be present on the Task. A task has to be in transcription to generate a form.
        /// </summary>
        public FormVersionReference FormInstance { get; set; }

        /// <summary>
        /// A reference to a supported voice file with metadata.
        /// Could be null for manually created text tasks.
        /// </summary>
        public VoiceFileReference VoiceFile { get; set; }

        /// <summary>
        /// References a supported transcript medium.
        /// </summary>
        public Transcription Transcription { get; set; }

        /// <summary>
        /// Identifier of the company the task belongs to.
        /// </summary>
        public Guid CompanyId { get; set; }

        /// <summary>
        /// Parameter which contains the source of the task.
        /// </summary>
        public TaskSource Source { get; set; }

        /// <summary>
        /// Indicates if this task is a copied task.
        /// </summary>
        public bool Copied { get; set; }

        /// <summary>
        /// Indicates if this task is marked as confidential.
        /// </summary>
        public bool Confidential { get; set; }

        /// <summary>
        /// Estimated effort required to transcribe the task.
        /// </summary>
        public TimeSpan? EffortEstimate { get; set; }

        /// <summary>
        /// Date at which the priority of the task would be escalated.
        /// </summary>
        public DateTimeOffset? PriorityEscalateAt { get; set; }

        /// <summary>
        /// Class containing boolean parameters for autoassignment behaviour in workflows, transition elements (currently just Escalate)
        /// update worktype or priority of task, if this property is false
        /// , the transition element cannot utilise these parameters.
        /// </summary>
        public AutoAssignedProperties AutoAssignedProperties { get; set; }

        // Gets or sets TimeZone that Task is associated to
        public TimeSpan TimeZoneOffset { get; set; }

        /// <summary>
        /// The escalation state of the task's priority, read together with PriorityEscalateAt.
        /// </summary>
        public EscalationStatus EscalationStatus { get; set; }

        /// <summary>
        /// Defines how this task is linked to another task
        /// </summary>
        public List<LinkedTask> LinkedTasks { get; set; }

        /// <summary>
        /// A collection of External References  
        /// </summary>
        public ICollection<ExternalReference> ExternalReferences { get; set; } = new List<ExternalReference>();

        /// <summary>
        /// Flag to mark if a task has been merged in to another task
        /// </summary>
        public bool? Merged { get; set; }

        /// <summary>
        /// Unique identifier of the session within the recording station
        /// </summary>
        public string SessionId { get; set; }
    }
}
