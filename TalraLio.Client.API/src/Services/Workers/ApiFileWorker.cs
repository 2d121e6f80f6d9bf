/*
 * Downloads one version of a server file through the REST file service and writes it to local disk
 * using the writer and path manager from the base class. The two public async methods only choose
 * a target path, either the user's versioned file path or a randomly named auxiliary file. Both
 * then share one private routine. That routine fetches the content, can turn off client
 * encryption, lets the version incrementer adjust the path, writes with progress and cancellation,
 * and deletes the local file on any failure. DownloadFile is a separate path: it fetches on a task
 * started by the task factory and writes without progress or cancellation.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Logging.Extensions;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Core;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Files;
using SiteData = TalraLio.Client.API.Model.SiteData;

namespace TalraLio.Client.API.Services.Workers
{
    internal class ApiFileWorker : FileWorkerBase
    {
        private readonly IFileVersionIncrementer _fileVersionIncrementer;
        /// <summary>
        /// Holds the file service until it is first used. The factory's Create runs on the first
        /// read of FileService, not in the constructor, and the default Lazy mode creates only one
        /// instance even if several threads read it at once.
        /// </summary>
        private readonly Lazy<IFileServiceV1> _fileServiceLoader;
        private readonly TaskFactory _taskFactory;

        private IFileServiceV1 FileService => _fileServiceLoader.Value;

        public ApiFileWorker(
            IFileWorkerWriter fileWorkerWriter,
            IFileWorkerPathManager fileWorkerPathManager,
            IFileVersionIncrementer fileVersionIncrementer,
            IApiClientFactory<IFileServiceV1> serviceFactory,
            TaskFactory taskFactory,
            ILogger logger
        )
            : base(fileWorkerWriter, fileWorkerPathManager, logger?.ForContext<ApiFileWorker>())
        {
            _fileVersionIncrementer = fileVersionIncrementer ?? throw new ArgumentNullException(nameof(fileVersionIncrementer));
            _taskFactory = taskFactory ?? throw new ArgumentNullException(nameof(taskFactory));
            if (serviceFactory == null) throw new ArgumentNullException(nameof(serviceFactory));
            // A null factory is rejected here, at construction, rather than when the lazy value is
            // first read.
            _fileServiceLoader = new Lazy<IFileServiceV1>(serviceFactory.Create);
        }

        public override async Task<string> DownloadFileAsync(
            Guid fileId,
            string userName,
            short version,
            SiteData siteData,
            IProgress<int> progress,
            CancellationToken cancelToken,
            bool forceNoEncryption = false
        )
        {
            // Resolves the target from user name, file id and version; the shared routine may
            // still change this path through the version incrementer.
            var fullPath = _fileWorkerPathManager.GetFilepath(userName, fileId, version);
            return await DownloadFileAsync(
                fileId,
                version,
                siteData,
                progress,
                cancelToken,
                fullPath,
                forceNoEncryption).ConfigureAwait(false);
        }

        public override async Task<string> DownloadFile(
            Guid fileId,
            string userName,
            short version,
            SiteData siteData,
            bool forceNoEncryption = false
        )
        {
            var filePath = _fileWorkerPathManager.GetFilepath(userName, fileId, version);
            // The service call runs on a task started by the injected factory, which blocks on the
            // call's Result inside that task instead of awaiting it here.
            var response = await _taskFactory.StartNew(() => FileService.DownloadFileVersion(fileId, version).Result).ConfigureAwait(false);
            // A missing Content-Length header becomes 0 here, whereas the private async routine
            // passes -1 for the same case.
            var contentLength = response.ContentHeaders?.ContentLength ?? 0;
            if (!response.IsSuccessStatusCode)
            {
                Logger.Error(response.Error, "Failed to download file, Id: {FileId}, Version: {Version}", fileId, version);
                throw new ApiException(ErrorCode.ERROR_WORKER_FILE_WORKER_DOWNLOAD_FILE_FAILED, "Unable to download file", response.Error);
            }

            if (forceNoEncryption)
            {
                // Typically during an export/conversion there is no client encryption desired.
                siteData.EncryptionMode = (int)TalraLio.Rest.Client.Org.Models.EncryptionMode.Disabled;
            }

            try
            {
                // Writes straight to the computed path, with no progress reporter and no
                // cancellation, and without passing the path through the version incrementer.
                await _fileWorkerWriter.WriteFileToDisk(siteData, filePath, contentLength, response.Content, null, CancellationToken.None);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw new ApiException(ErrorCode.ERROR_FILEWORKER_FILEREADWRITE_PROBLEM, "Unable to write local file");
            }

            return filePath;
        }

        public override async Task<string> DownloadReadonlyFileAsync(
            Guid fileId,
            string userId,
            short version,
            SiteData siteData,
            IProgress<int> progress,
            CancellationToken cancelToken,
            bool forceNoEncryption = false
        )
        {
            // Path.GetRandomFileName gives a name of eight characters, a dot and three characters;
            // dropping the extension keeps the eight-character stem. Each read-only download
            // therefore goes to a fresh auxiliary path built from the user id instead of the
            // versioned path.
            var fileName = Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
            var tempPath = _fileWorkerPathManager.GetAbsoluteAuxFilePath(userId, fileName);

            return await DownloadFileAsync(
                fileId,
                version,
                siteData,
                progress,
                cancelToken,
                tempPath,
                forceNoEncryption).ConfigureAwait(false);
        }

        private async Task<string> DownloadFileAsync(
            Guid fileId,
            short version,
            SiteData siteData,
            IProgress<int> progress,
            CancellationToken cancelToken,
            string fullPath,
            bool forceNoEncryption = false)
        {
            try
            {
                Logger.Debug("Downloading file using rest api, Id:{Id}, Version:{Version}", fileId, version);
                // The cancellation token is passed to the request here, so the download itself can
                // be cancelled, not only the write.
                var response = await FileService.DownloadFileVersion(fileId, version, cancelToken);
                if (!response.IsSuccessStatusCode)
                {
                    Logger.Error(response.Error,
                        "Failed to download file, Id:{FileId}, Version:{Version}, StatusCode:{StatusCode}, Reason:{ReasonPhrase}",
                        fileId, version, response.StatusCode, response.ReasonPhrase);
                    throw new ApiException(ErrorCode.ERROR_WORKER_FILE_WORKER_DOWNLOAD_FILE_FAILED, "Unable to download file", response.Error);
                }

                if (forceNoEncryption)
                {
                    // Typically during an export/conversion there is no client encryption desired.
                    siteData.EncryptionMode = (int)TalraLio.Rest.Client.Org.Models.EncryptionMode.Disabled;
                }

                try
                {
                    // -1 stands for an unknown length when the response has no Content-Length
                    // header; the writer receives it together with the progress reporter.
                    var contentLength = response.ContentHeaders?.ContentLength ?? -1;
                    // The incrementer may return a different path. Reassigning fullPath matters
                    // because both the returned value and the cleanup in the outer catch use it.
                    fullPath = _fileVersionIncrementer.IncrementFileIfRequired(fullPath);
                    await _fileWorkerWriter.WriteFileToDisk(siteData, fullPath, contentLength,
                        response.Content, progress, cancelToken, fileId);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    // A write failure is logged and rethrown as a read/write ApiException, which
                    // the outer catch then also handles.
                    throw new ApiException(ErrorCode.ERROR_FILEWORKER_FILEREADWRITE_PROBLEM, "Unable to write local file");
                }

                return fullPath;
            }
            catch (Exception)
            {
                // Any failure deletes the file at the current fullPath before rethrowing,
                // including the status-code and write ApiExceptions above. Once the incrementer
                // has reassigned fullPath, that is the incremented path. The bare throw keeps the
                // original stack trace.
                _fileWorkerWriter.DeleteIfExists(fullPath);
                throw;
            }
        }
    }
}
