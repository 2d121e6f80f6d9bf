/*
 * Moves files between the server and local disk. It downloads by file id, user and version, with
 * optional progress and cancellation, makes read-only downloads, and copies streams or paths into
 * local storage. It opens local files through attachment readers and writers tied to SiteData.
 */
using System;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Services.Workers
{
    using Services.Interfaces;
    using Model;
    using System.IO;
    using System.Threading;
    using System.Timers;

    internal interface IFileWorker
    {
        /// <summary>
        /// forceNoEncryption defaults to false.
        /// </summary>
        Task<String> DownloadFileAsync(Guid fileId, String userName, Int16 version,
            SiteData siteData, IProgress<int> progress, CancellationToken cancelToken, bool forceNoEncryption = false);

        /// <summary>
        /// Despite its name, DownloadFile also returns Task&lt;String&gt; and must be awaited like
        /// the async variants.
        /// </summary>
        Task<String> DownloadFile(Guid fileId, String userName, Int16 version, SiteData siteData, bool forceNoEncryption = false);

        Task<string> DownloadReadonlyFileAsync(Guid fileId, String userId,
            Int16 version, SiteData siteData, IProgress<int> progress, CancellationToken cancelToken, bool forceNoEncryption = false);

        Task<String> CopyFileLocalAsync(Stream fileStream, string fileName, string userId, SiteData siteData, IProgress<int> progress, CancellationToken cancelToken);

        Task<String> CopyFileLocalAsync(string filePath, string userId, SiteData siteData, IProgress<int> progress, CancellationToken cancelToken);

        IAttachmentReader OpenRead(string filePath, SiteData siteData);

        IAttachmentWriter OpenWrite(string filePath, SiteData siteData);
        /// <summary>
        /// Takes fileId first, whereas IFileWorkerPathManager.UpdateFilePath takes the path first.
        /// </summary>
        void UpdateFilePath(Guid fileId, string filePath);
    }
}
