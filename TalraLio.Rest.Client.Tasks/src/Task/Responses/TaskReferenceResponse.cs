using System;
using TalraLio.Rest.Client.Tasks.Models.Task.Enums;

namespace TalraLio.Rest.Client.Tasks.Models.Task.Responses
{
    /// <summary>
    /// This object is a lightweight representation of the Task Response object which is surfaced by the Task Reference Decorator
    /// </summary>
    public class TaskReferenceResponse
    {
        /// <summary>
        /// Unique identifier of the task.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Alphanumeric unique identifier of the task.
        /// </summary>
        public string RefId { get; set; }

        /// <summary>
        /// Type of the task which the task was submitted as.
        /// </summary>
        public TaskType Type { get; set; }

        /// <summary>
        /// Original author of the task.
        /// </summary>
        public TaskReferenceUser Author { get; set; }

        /// <summary>
        /// The user who dictated the task.
        /// </summary>
        public TaskReferenceUser SubmittedBy { get; set; }

        /// <summary>
        /// The user who opened the task.
        /// </summary>
        public TaskReferenceUser CreatedBy { get; set; }

        /// <summary>
        /// Display name of the task.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Creation date of the task. Represents the Task creation date and time in its own submitted timezone.
        /// </summary>
        public DateTimeOffset Created { get; set; }

        /// <summary>
        /// Sent date of the task if available. Represents the Task sent date and time in its own submitted timezone.
        /// </summary>
        public DateTimeOffset? Sent { get; set; }

        /// <summary>
        /// Date by when the task needs to be completed by.
        /// </summary>
        public DateTimeOffset? RequiredBy { get; set; }

        /// <summary>
        /// Completion date of the task. This will only remain populated when the task is completed, but not archived.
        /// Represents the Task completed date and time in its own submitted timezone.
        /// </summary>
        public DateTimeOffset? Completed { get; set; }

        /// <summary>
        /// Locking details of the task.
        /// </summary>
        public TaskReferenceLock Lock { get; set; }

        /// <summary>
        /// Parameter that determines the current state of the Task.
        /// </summary>
        public TaskState State { get; set; }

        /// <summary>
        /// A reference to the form which the task will be transcribed into.
        /// </summary>
        public WorkTypeReference WorkType { get; set; }

        /// <summary>
        /// A reference to the form which the task will be transcribed into.
        /// </summary>
        public FormVersionReference FormInstance { get; set; }

        /// <summary>
        /// A reference to the workflow the task is assigned to.
        /// During transcription, this represents the workflow status of the task.
        /// </summary>
        public WorkflowReference Workflow { get; set; }

        /// <summary>
        /// Details of the priority the Task possesses.
        /// </summary>
        public TaskReferencePriorityReference Priority { get; set; }

        /// <summary>
        /// Returns true if the task has any file attachments.
        /// </summary>
        public bool HasAttachments { get; set; }

        /// <summary>
        /// This object would be present and returned only for Voice Task Types.
        /// This will contain the profiling information for a voice task.
        /// </summary>
        public ProfilingResponse Profiling { get; set; }

        /// <summary>
        /// This object would be present and returned only for Voice Task Types.
        /// Any Voice task which has an associated Voice File will have this object filled with the length of the audio file.
        /// </summary>
        public TaskReferenceVoiceFileReference VoiceFile { get; set; }
    }
}
