using TalraLio.Client.API;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// The TaskFile.Type values DownloadManager handles: files attached to a task (auxiliary
    /// files), downloaded unencrypted, and the task's linked voice file, which keeps the site's
    /// encryption.
    /// </summary>
    internal static class FileType
    {
        public const int Attached = TaskFileType.Auxiliary;
        public const int Linked = TaskFileType.Audio;
    }

    /// <summary>
    /// SiteData.EncryptionMode values: None (0) stores files unencrypted.
    /// </summary>
    internal static class ComplianceMode
    {
        public const int None = 0;
    }
}
