/*
 * Declares the file operations that tasks and attachments use: copies to temp, a path or the
 * cache, downloads by id and version, renames, reads and shortcuts.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using TalraLio.Client.API.Services.Interfaces;

namespace TalraLio.Client.Common.Infrastructure
{
    /// <summary>
    /// Copies, downloads and inspects the files that tasks and attachments use.
    /// </summary>
    public interface IFileManager
    {
        Task<string> CopyToTempAsync(string sourceFilePath, string fileName, IProgress<int> progressReport);

        /// <summary>
        /// makeNameUnique defaults to false.
        /// </summary>
        Task<string> CopyToPathAsync(string sourceFilePath, string selectedPath, string fileName, IProgress<int> progressReport, bool makeNameUnique = false);

        Task<string> CopyToCacheAsync(string filePath, IProgress<int> progressReport);

        /// <summary>
        /// Takes the name separately because a Stream carries none.
        /// </summary>
        Task<string> CopyToCacheAsync(Stream fileStream, string fileName, IProgress<int> progressReport);

        /// <summary>
        /// A file is picked by id and short version number; isReadOnly defaults to false.
        /// </summary>
        Task<string> DownloadFileAsync(Guid fileId, short version, IProgress<int> progressReport, bool isReadOnly = false);

        /// <summary>
        /// Takes no argument, so it names no particular transfer.
        /// </summary>
        void CancelTransfer();

        string RenameFile(string path, string newFileName);

        IAttachmentReader OpenRead(string filePath);

        void SetReadOnlyAttribute(string path);

        bool FileExists(string filePath);

        bool IsDirectory(string filePath);

        /// <summary>
        /// makeNameUnique defaults to false, as in CopyToPathAsync.
        /// </summary>
        string CreateShortcutFile(string shortcutFilePath, string targetPath, bool makeNameUnique = false);
    }
}
