/*
 * Finds a task's transcription-related auxiliary files, makes sure they are on disk and reads
 * their text. Tasks are looked up through ITaskProvider, so malformed or unknown ids throw there.
 * Each lookup picks the single file with the matching auxiliary type and turns duplicates into an
 * ApiException. EnsureFileIsDownloaded fetches a file only when its FilePath does not exist.
 * GetUnencryptedText then reads the file through the session's file service, using the site data,
 * and decodes the bytes.
 */
namespace TalraLio.Module.Tasks.Providers
{
    using System;
    using System.Linq;
    using Client.API;
    using Client.API.Common.Wrappers;
    using Client.API.Model;
    using Client.API.Services.Interfaces;
    using Client.Common.Infrastructure.Helpers;
    using Core;
    using NetCommon;

    internal class TranscriptionProvider : ITranscriptionProvider
    {
        private readonly ISession _session;
        private readonly IFileAccessor _fileAccessor;
        private readonly ITaskProvider _taskProvider;
        private readonly IDownloadManager _downloadManager;

        public TranscriptionProvider(ISession session, ITaskProvider taskProvider, IFileAccessor fileAccessor, IDownloadManager downloadManager)
        {
            this._session = session ?? throw new ArgumentNullException(nameof(session));
            this._fileAccessor = fileAccessor ?? throw new ArgumentNullException(nameof(fileAccessor));
            this._downloadManager = downloadManager ?? throw new ArgumentNullException(nameof(downloadManager));
            this._taskProvider = taskProvider ?? throw new ArgumentNullException(nameof(taskProvider));
        }

        public TaskFile GetTranscriptionFile(string taskId)
        {
            var task = this._taskProvider.GetTask(taskId);

            return this.GetTranscriptionFile(task);
        }

        /// <summary>
        /// SingleOrDefault gives null when no file has the IncompleteTranscription type and throws
        /// when two or more do. That case is rethrown as an ApiException with
        /// AuxiliaryFileAlreadyExists. Files without an AuxiliaryFile are skipped through the
        /// null-conditional access.
        /// </summary>
        public TaskFile GetTranscriptionFile(Task task)
        {
            try
            {
                return task.Files.SingleOrDefault(f => f.AuxiliaryFile?.Type == (int)AuxiliaryFileType.IncompleteTranscription);
            }
            catch (System.InvalidOperationException)
            {
                throw new ApiException(ErrorCode.AuxiliaryFileAlreadyExists, $"Multiple transcription files found for task '{task.Id}'.");
            }
        }

        public TaskFile GetIdxFile(string taskId)
        {
            try
            {
                // Applies the same single-file rule as GetTranscriptionFile, but for the
                // KaraokeAudioFileInfo type.
                return this._taskProvider.GetTask(taskId).Files.SingleOrDefault(f => f.AuxiliaryFile?.Type == (int)AuxiliaryFileType.KaraokeAudioFileInfo);
            }
            catch (System.InvalidOperationException)
            {
                throw new ApiException(ErrorCode.AuxiliaryFileAlreadyExists, $"Multiple transcription idx files found for task '{taskId}'.");
            }
        }

        /// <summary>
        /// Callers should await this before GetUnencryptedText, which opens FilePath without
        /// checking that the file exists.
        /// </summary>
        public async System.Threading.Tasks.Task EnsureFileIsDownloaded(TaskFile taskFile)
        {
            if (!this._fileAccessor.Exists(taskFile.FilePath))
            {
                await this._downloadManager.DownloadFile(taskFile);
            }
        }

        public string GetUnencryptedText(TaskFile taskFile)
        {
            return this.GetTextFromAuxFile(taskFile);
        }

        private string GetTextFromAuxFile(TaskFile file)
        {
            // Both services are fetched from the session on every call rather than held in fields.
            var securityService = this._session.GetService<ISecurityService>();
            var fileService = this._session.GetService<IFileService>();

            string originalFileData = null;
            // A null file or an empty FilePath returns null without reading anything.
            if (file != null && !string.IsNullOrEmpty(file.FilePath))
            {
                var site = securityService.GetSiteData();
                using (var reader = fileService.OpenRead(file.FilePath, site))
                {
                    var originalFileBytes = reader.ReadAllBytes();

                    // Decoded with Encoding.Default, so the resulting text depends on the
                    // machine's default encoding.
                    originalFileData = System.Text.Encoding.Default.GetString(originalFileBytes);
                }
            }

            return originalFileData;
        }
    }
}
