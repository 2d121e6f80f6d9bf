using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Data.Model;
using TalraLio.Core;

namespace TalraLio.Client.API
{
    // The numbers the local cache stores in its int columns (TaskFile.Type / Action, AuxFileData.Type,
    // Task.SyncAction / SyncStatus, TaskComment.Action), under the several names the code reads them by.
    // Each group keeps one numbering, tied to the cache's own enums (Data.Model.SyncAction, SyncStatus,
    // TaskFileTypes) where those exist.

    /// <summary>TaskFile.Type: the dictation's audio or an auxiliary file; aux-data kinds where compared with AuxFileData.Type.</summary>
    public static class TaskFileType
    {
        public const int Audio = TaskFileTypes.Audio;
        public const int Dictation = Audio;
        public const int DICTATION = Audio;
        public const int Voice = Audio;
        public const int Original = Audio;
        /// <summary>The task's own file (its dictation), the one a REST create returns.</summary>
        public const int TaskAttachment = Audio;
        public const int Task = Audio;
        public const int Auxiliary = TaskFileTypes.AuxiliaryFile;
        public const int AUXFILE = Auxiliary;
        public const int EditorInkFile = AuxFileDataType.EditorInkFile;
        public const int Link = AuxFileDataType.Link;
    }

    /// <summary>AuxFileData.Type (the values of TalraLio.Core.AuxiliaryFileType).</summary>
    public static class AuxFileDataType
    {
        public const int Attachment = (int)AuxiliaryFileType.Attachment;
        public const int Reference = (int)AuxiliaryFileType.Reference;
        public const int Transcription = (int)AuxiliaryFileType.Transcription;
        public const int TranscriptionIdx = (int)AuxiliaryFileType.TranscriptionIdx;
        public const int Notes = (int)AuxiliaryFileType.Notes;
        public const int Healthcare = (int)AuxiliaryFileType.Healthcare;
        public const int Link = (int)AuxiliaryFileType.Link;
        public const int EditorInkFile = (int)AuxiliaryFileType.EditorInkFile;
        public const int Image = (int)AuxiliaryFileType.Image;
        public const int DatHealthPatientIdentifierRetained = (int)AuxiliaryFileType.DatHealthPatientIdentifierRetained;
        public const int DatHealthPatientIdentifierDeleted = (int)AuxiliaryFileType.DatHealthPatientIdentifierDeleted;
    }

    /// <summary>TaskFile.Type (Audio, Auxiliary) and AuxFileData.Type (Link, Image) as the validation reads them.</summary>
    public static class AuxiliaryType
    {
        public const int Audio = TaskFileType.Audio;
        public const int Auxiliary = TaskFileType.Auxiliary;
        public const int Link = AuxFileDataType.Link;
        public const int Image = AuxFileDataType.Image;
    }

    /// <summary>
    /// TaskFile.Action: what the next upload does with the file. Upload and Update (changed content)
    /// are sent as a new version of the file's server file (FileAction.Update: the recorder's modified
    /// voice file, the voice file the server made for a new task), Delete deletes it on the server,
    /// Remove takes it out of the cache once the task is committed.
    /// </summary>
    public static class TaskFileAction
    {
        public const int None = 0;
        public const int Add = 1;
        public const int Upload = 2;
        public const int Update = 2;
        public const int Delete = 3;
        public const int Remove = 4;
    }

    public static class FileSyncAction
    {
        public const int NoAction = TaskFileAction.None;
        public const int Add = TaskFileAction.Add;
        public const int Update = TaskFileAction.Update;
        public const int Remove = TaskFileAction.Remove;
    }

    public static class ProcessingFileAction
    {
        public const int None = TaskFileAction.None;
        public const int Create = TaskFileAction.Add;
        public const int Update = TaskFileAction.Update;
        public const int Delete = TaskFileAction.Delete;
    }

    public static class TaskFileTransferAction
    {
        public const int None = TaskFileAction.None;
    }

    public static class TalraLioFileAction
    {
        public const int DeleteFile = TaskFileAction.Delete;
    }

    /// <summary>A file whose content changed in place (new version) is sent as an update.</summary>
    public static class FilePutAction
    {
        public const int NoPut = TaskFileAction.None;
        public const int Rename = TaskFileAction.Update;
    }

    /// <summary>TaskComment.Action.</summary>
    public static class CommentSyncAction
    {
        public const int NoAction = 0;
        public const int Create = 1;
        public const int Update = 2;
        public const int Delete = 3;
    }

    /// <summary>Task.SyncAction (the values of Data.Model.SyncAction).</summary>
    public static class SyncActionType
    {
        public const int ActionNone = (int)SyncAction.None;
        public const int ActionCreate = (int)SyncAction.Create;
        public const int ActionUpdate = (int)SyncAction.Update;
        public const int ActionDelete = (int)SyncAction.Delete;
        public const int ActionSplit = (int)SyncAction.Split;
    }

    /// <summary>Task.SyncStatus (the values of Data.Model.SyncStatus).</summary>
    public static class TaskSyncStatus
    {
        public const int None = (int)SyncStatus.None;
        public const int Pending = (int)SyncStatus.Pending;
        public const int Failed = (int)SyncStatus.Failed;
    }

    /// <summary>A task waiting in the cache to be sent (SyncStatus Pending) is the one an upload job picks up.</summary>
    public static class TaskSyncState
    {
        public const int InProgress = TaskSyncStatus.Pending;
    }

    /// <summary>Column.ProductCode: the columns of the core product.</summary>
    public enum ProductCode
    {
        Core = 0
    }

    /// <summary>The session states other code asks for by these names.</summary>
    public static class SessionState
    {
        /// <summary>Not logged on yet.</summary>
        public const State Uninitialized = State.Inactive;
        public const State Connected = State.Connected;
        /// <summary>Logged on with the server in reach.</summary>
        public const State InCall = State.Active;
    }
}

namespace TalraLio.Client.API.Replication
{
    /// <summary>TaskComment.Action as the commit tidy-up reads it.</summary>
    public static class TaskCommentAction
    {
        public const int None = CommentSyncAction.NoAction;
        public const int Create = CommentSyncAction.Create;
        public const int Edit = CommentSyncAction.Update;
        public const int Delete = CommentSyncAction.Delete;
    }

    /// <summary>Task.TaskType (TalraLio.NetCommon.TaskType) as the file validation reads it.</summary>
    public static class TaskTypeRestricted
    {
        public const int Normal = (int)TalraLio.NetCommon.TaskType.Dictation;
    }

    /// <summary>Task.TaskType: a dictation (DSS recording) task.</summary>
    public static class TaskType
    {
        public const int Dss = (int)TalraLio.NetCommon.TaskType.Dictation;
    }
}
