using TalraLio.Core;

namespace TalraLio.Api.Sync.Contracts
{
    /// <summary>
    /// The sync service's file upload error codes, as the client's error codes (FUP-831: the upload failed).
    /// </summary>
    public static class FileUploadErrorCodes
    {
        public const ErrorCode Fup831 = ErrorCode.FileUploadFailed;
    }

    /// <summary>
    /// The sync service's task error codes, as the client's error codes (TAS-449: the task has uncompleted subtasks).
    /// </summary>
    public static class TaskErrorCodes
    {
        public const ErrorCode Tas449 = ErrorCode.UncompletedSubtasksStatus;
    }
}
