/*
 * Declares the task file downloads: a single file, a single file with progress and cancellation,
 * or a list of files.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Downloads task files to the local cache.
    /// </summary>
    public interface IDownloadManager
    {
        System.Threading.Tasks.Task DownloadFile(TaskFile file);

        /// <summary>
        /// The only overload that takes progress and a cancellation token, and the only one whose
        /// task yields a string.
        /// </summary>
        Task<string> DownloadFileAsync(TaskFile file, IProgress<int> progress, CancellationToken cancelToken);

        System.Threading.Tasks.Task DownloadFiles(IList<TaskFile> taskFiles);
    }
}
