/*
 * Returns a local path for a task's voice file. It uses the existing file when its path is set and
 * the file exists, and otherwise downloads it through the download manager with progress reported
 * to the caller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Helpers;

namespace TalraLio.Module.Tasks.Helpers.Recorder.Implementation
{
    internal sealed class VoiceFileLoader : IVoiceFileLoader
    {
        private readonly IFileAccessor _fileAccessor;
        private readonly IDownloadManager _downloadManager;

        public VoiceFileLoader(IFileAccessor fileAccessor, IDownloadManager downloadManager)
        {
            _fileAccessor = fileAccessor;
            _downloadManager = downloadManager;
        }

        public async Task<string> Download(TaskFile taskFile, System.Action<int> progressDelegate, CancellationToken cancellationToken)
        {
            if (IsDownloaded(taskFile))
            {
                return taskFile.FilePath;
            }
            // Progress is reported as 0 before the download starts, and Progress<int> posts
            // callbacks to the context captured here.
            IProgress<int> progress = new Progress<int>(progressDelegate);
            progress.Report(0);
            
            return await _downloadManager.DownloadFileAsync(taskFile, progress, cancellationToken);
        }

        private bool IsDownloaded(TaskFile taskFile)
        {
            // A null task file or an empty path counts as not downloaded.
            var path = taskFile?.FilePath;
            return !string.IsNullOrEmpty(path) && _fileAccessor.Exists(path);
        }
    }
}
