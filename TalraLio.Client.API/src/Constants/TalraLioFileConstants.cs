namespace TalraLio.Client.API
{
    /// <summary>TaskFile.Action / TaskComment.Action codes under the names the recorder (017) reads.</summary>
    public static class TalraLio_ActionConstants
    {
        public const int NONE = TaskFileAction.None;
        public const int MODIFIED = TaskFileAction.Update;
        public const int DELETED = TaskFileAction.Delete;
    }

    /// <summary>TaskFile.Type codes under the names the recorder (017) reads.</summary>
    public static class TalraLio_FileTypeConstants
    {
        public const int VOICE = TaskFileType.Voice;
    }
}
