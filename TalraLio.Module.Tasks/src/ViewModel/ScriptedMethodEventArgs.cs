/*
 * Holds the event argument types that carry requests and data raised from script calls into
 * handlers. Most of them derive from the empty ScriptedMethodEventArgs base so that
 * script-originated requests share one type. Constructors that take ids as strings parse them with
 * new Guid(string), which throws FormatException for malformed text and ArgumentNullException for
 * null, so a bad id fails before the event can be raised. Every type is excluded from code
 * coverage.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Module.Tasks
{
    /// <summary>
    /// Has no members and serves only as the shared base type for script-raised requests.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ScriptedMethodEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Derives from EventArgs directly, so it is not a ScriptedMethodEventArgs.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TitleUpdatedEventArgs : EventArgs
    {
        public string Title { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class GetAttachmentsRequestedEventArgs : ScriptedMethodEventArgs
    {
        /// <summary>
        /// Values are stored as given. TaskId stays a string here, while the other request types
        /// parse it into a Guid.
        /// </summary>
        public GetAttachmentsRequestedEventArgs(string taskId, string addInId, int currentFileCount)
        {
            TaskId = taskId;
            AddInId = addInId;
            CurrentFileCount = currentFileCount;
        }

        public string TaskId { get; }

        public string AddInId { get; }

        public int CurrentFileCount { get; }
    }

    [ExcludeFromCodeCoverage]
    public class AttachmentEventArgs : ScriptedMethodEventArgs
    {
        public AttachmentEventArgs(string attachmentData)
        {
            AttachmentData = attachmentData;
        }

        /// <summary>
        /// The setter lets a handler replace the data after construction.
        /// </summary>
        public string AttachmentData { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class OpenTaskRequestedEventArgs : ScriptedMethodEventArgs
    {
        public OpenTaskRequestedEventArgs(string taskId, string status)
        {
            // Both strings must be valid Guids; if either parse throws, the object is never
            // created.
            TaskId = new Guid(taskId);
            Status = new Guid(status);
        }
        public Guid TaskId { get; }
        public Guid Status { get; }
    }

    [ExcludeFromCodeCoverage]
    public class PreviewTaskRequestedEventArgs : ScriptedMethodEventArgs
    {
        public PreviewTaskRequestedEventArgs(string taskId, string status, int taskType)
        {
            TaskId = new Guid(taskId);
            Status = new Guid(status);
            // TaskType stays an int, the same form as Task.TaskType, which other code compares
            // against (int)TaskType values.
            TaskType = taskType;
        }
        public Guid TaskId { get; }
        public Guid Status { get; }

        public int TaskType { get; }
    }
    [ExcludeFromCodeCoverage]
    public class UnlockTaskRequestedEventArgs : ScriptedMethodEventArgs
    {
        public UnlockTaskRequestedEventArgs(string taskId, string status)
        {
            TaskId = new Guid(taskId);
            Status = new Guid(status);
        }
        public Guid TaskId { get; }
        public Guid Status { get; }
    }

    [ExcludeFromCodeCoverage]
    public class OpenAnotherTaskRequestedEventArgs : ScriptedMethodEventArgs
    {
        /// <summary>
        /// The parameters come in the order id, mode, status id, while the Guid assignments inside
        /// run status-independent of that order; Mode is kept as given with no checking.
        /// </summary>
        public OpenAnotherTaskRequestedEventArgs (string taskId, string mode, string taskStatusId)
        {
            TaskId = new Guid(taskId);
            TaskStatusId = new Guid(taskStatusId);
            Mode = mode;
        }

        public Guid TaskId { get; }
        public Guid TaskStatusId { get; }
        public string Mode { get; }
    }

    [ExcludeFromCodeCoverage]
    public class GetPendingAttachmentsRequestedEventArgs : ScriptedMethodEventArgs
    {
        /// <summary>
        /// The list starts empty and cannot be reassigned, so handlers add their items to this same
        /// instance.
        /// </summary>
        public List<string> Items { get; } = new List<string>();
    }

    [ExcludeFromCodeCoverage]
    public class ProcessExecuteEventArgs : ScriptedMethodEventArgs
    {
        public ProcessExecuteEventArgs(string process)
        {
            Process = process;
        }

        /// <summary>
        /// The setter lets a handler change the process string after construction.
        /// </summary>
        public string Process { get; set; }
    }

    /// <summary>
    /// Derives from EventArgs directly rather than from the scripted base, and Url stays null until
    /// it is set.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RegisterCustomControlUrlEventArgs : EventArgs
    {
        public string Url { get; set; }
    }
}
