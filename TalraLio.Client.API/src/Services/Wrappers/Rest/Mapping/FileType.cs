namespace TalraLio.Client.API.Services.Wrappers.Rest.Mapping
{
    /// <summary>TaskFile.Type as the REST update mapping reads it: the task's voice (dictation) file.</summary>
    internal static class FileType
    {
        public const int Voice = TaskFileType.Voice;
    }
}
