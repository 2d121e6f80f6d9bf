using System;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Module.TaskList.CustomException
{
    /// <summary>
    /// Enum defining errors associated with workflow.
    /// </summary>
    [Flags]
    public enum WorkflowExceptionFlags
    {
        /// <summary>
        /// Values are powers of two so that several conditions can be combined in one ErrorCode.
        /// </summary>
        UserHasNoWorkflows = 1,
        UserDoesntHaveSpecificWorkflow = 2,
        TaskStateDraft = 4,
        TaskStatePending = 8,
        TaskStateInProgress = 16,
        Author = 32,
        NonAuthor = 64
    }

    /// <summary>
    /// Custom exception occuring when some conditions to enter 
    /// workflow are not met
    /// </summary>
    class WorkflowException : Exception
    {
        /// <summary>
        /// Workflow error code 
        /// </summary>
        public WorkflowExceptionFlags ErrorCode { get; set; }
    }
}
