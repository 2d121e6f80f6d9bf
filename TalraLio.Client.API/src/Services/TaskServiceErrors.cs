/*
 * Gives the task service's own names for error codes as aliases of TalraLio.Core.ErrorCode values,
 * so a code raised under one name compares equal to its core value.
 */
namespace TalraLio.Api.Sync.Contracts.ErrorCodes
{
    /// <summary>
    /// The error codes the task service raises, under the names it reads them by
    /// (ErrorCode.Errors.X), as values of TalraLio.Core.ErrorCode.
    /// </summary>
    internal static class ErrorCode
    {
        internal static class Errors
        {
            public const TalraLio.Core.ErrorCode TaskHasPendingUpdate = TalraLio.Core.ErrorCode.TaskHasPendingUpdate;
            /// <summary>
            /// A failure to open a task is reported with the core LockDoesNotExist value, not with
            /// a code of its own.
            /// </summary>
            public const TalraLio.Core.ErrorCode OpenTaskFailure = TalraLio.Core.ErrorCode.LockDoesNotExist;
            public const TalraLio.Core.ErrorCode TaskLockedBySomeoneElse = TalraLio.Core.ErrorCode.TaskIsLockedByAnotherUser;
            public const TalraLio.Core.ErrorCode TaskInWorkflow = TalraLio.Core.ErrorCode.TaskContainedInWorkflow;
            public const TalraLio.Core.ErrorCode TaskIsLocked = TalraLio.Core.ErrorCode.TaskLocked;
            public const TalraLio.Core.ErrorCode NoRightToAlterWorkDefinition = TalraLio.Core.ErrorCode.UserDoesNotHaveRightsOnTask;
            public const TalraLio.Core.ErrorCode InvalidTaskState = TalraLio.Core.ErrorCode.TaskStateInvalid;
            /// <summary>
            /// The two Default names map to the codes for no workflow definitions being available
            /// and for no default priority being set.
            /// </summary>
            public const TalraLio.Core.ErrorCode DefaultWorkflow = TalraLio.Core.ErrorCode.NoWorkflowDefinitionsAvailable;
            public const TalraLio.Core.ErrorCode DefaultPriority = TalraLio.Core.ErrorCode.DefaultPriorityUnspecified;
        }
    }
}
