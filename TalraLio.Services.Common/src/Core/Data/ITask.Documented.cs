/*
 * Read-only view of a task, inheriting its identifier ObjectGuid from IDataObject. It groups
 * workflow position, lock state, authorship, dates and source. Most references are Guid values,
 * some with display strings beside them. The properties typed Guid? or DateTime? may carry no
 * value, so readers must check HasValue before use.
 */
using System;

namespace TalraLio.Core.Data
{
    public interface ITask : IDataObject
    {
        string Title
        {
            get;
        }

        string Priority
        {
            get;
        }

        Guid PriorityGuid
        {
            get;
        }

        string Action
        {
            get;
        }

        string Author
        {
            get;
        }

        Guid WorkflowGuid
        {
            get;
        }

        string Workflow
        {
            get;
        }

        Guid WorkflowStepGuid
        {
            get;
        }

        /// <summary>
        /// Null when the step has no status icon.
        /// </summary>
        Guid? WorkflowStepStatusIcon
        {
            get;
        }

        bool IsConfidentialSend
        {
            get;
        }

        bool IsLocked
        {
            get;
        }

        /// <summary>
        /// Null when no lock holder is set.
        /// </summary>
        Guid? LockedBy
        {
            get;
        }

        string LockedByName
        {
            get;
        }

        Guid State
        {
            get;
        }

        bool IsPasswordProtected
        {
            get;
        }

        bool HasAttachments
        {
            get;
        }

        Guid AuthorGuid
        {
            get;
        }

        Guid? CustomDestinationOwner
        {
            get;
        }

        DateTime CreationDate
        {
            get;
        }

        /// <summary>
        /// Null when the task has no required-by date.
        /// </summary>
        DateTime? RequiredBy
        {
            get;
        }

        int Length
        {
            get;
        }

        /// <summary>
        /// A plain int rather than an enum value.
        /// </summary>
        int DictationSource
        {
            get;
        }

        int SourceTimezone { get; }

        /// <summary>
        /// Null until a completion date is set.
        /// </summary>
        DateTime? CompletionDate { get; }

        Guid? Company { get; }
    }
}
