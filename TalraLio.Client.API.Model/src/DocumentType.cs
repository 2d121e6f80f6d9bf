using TalraLio.NetCommon;

namespace TalraLio.Client.API.Model
{
    /// <summary>
    /// The document kinds a file upload error reports in <see cref="FileUploadErrorEventArgument.Type"/>
    /// (041 TaskNotificationDispatcher picks the toast's icon by it).
    /// </summary>
    public static class DocumentType
    {
        public const int VoiceTask = (int)TaskType.VoiceTask;

        public const int ActionTask = (int)TaskType.ActionTask;
    }
}
