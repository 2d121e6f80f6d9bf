/*
 * Downloads file versions from a file service channel and writes them to local disk through the
 * base class's writer and path manager. Each download creates its own channel from the factory
 * with the security token provider and disposes it in a finally block. Two async paths run on
 * Task.Run with progress and cancellation: one writes to the user's normal file path, the other to
 * a randomly named auxiliary path. They share a private helper that may rename the target through
 * the version incrementer and deletes the target on failure. DownloadFile instead runs the
 * blocking download on the injected task factory and writes without progress or cancellation.
 */
namespace TalraLio.Client.API.Services.Workers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using TalraLio.Client.API.Common.Utility;
    using TalraLio.Client.API.Model;
    using TalraLio.Core;
    using TalraLio.Services.Common.Interfaces;
    using TalraLio.Services.Factory.Interfaces;
    using Logging;
    using SiteData = TalraLio.Client.API.Model.SiteData;
    using Task = System.Threading.Tasks.Task;

    internal class ServiceFileWorker : FileWorkerBase
    {
        private readonly IServiceFactory<IFileService3> _fileServiceFactory;
        private readonly ISecurityTokenProvider _securityTokenProvider;
        private readonly IFileVersionIncrementer _fileVersionIncrementer;
        /// <summary>
        /// Used only by DownloadFile, to run the blocking Download call through StartNew.
        /// </summary>
        private readonly TaskFactory _taskFactory;

        public ServiceFileWorker(
            IFileWorkerWriter fileWorkerWriter,
            IFileWorkerPathManager fileWorkerPathManager,
            ISecurityTokenProvider securityTokenProvider,
            IServiceFactory<IFileService3> fileServiceFactory,
            IFileVersionIncrementer fileVersionIncrementer,
            TaskFactory taskFactory,
            ILogger logger) : base(fileWorkerWriter, fileWorkerPathManager, logger)
        {
            _fileServiceFactory = fileServiceFactory ?? throw new ArgumentNullException("fileServiceFactory");
            _securityTokenProvider = securityTokenProvider ?? throw new ArgumentNullException("securityTokenProvider");
            _fileVersionIncrementer = fileVersionIncrementer ?? throw new ArgumentNullException("fileVersionIncrementer");
            _taskFactory = taskFactory ?? throw new ArgumentNullException("taskFactory"); ;
        }

        public override Task<string> DownloadFileAsync(Guid fileId, string userName, short version, SiteData siteData, 
            IProgress<int> progress, CancellationToken cancelToken, bool forceNoEncryption = false)
        {
            // The path is derived from user name, file id and version; the helper may still swap
            // it for an incremented name.
            var filePath = _fileWorkerPathManager.GetFilepath(userName, fileId, version);
            return DownloadFileAsync(fileId, version, siteData, progress, cancelToken, filePath, forceNoEncryption);
        }

        /// <summary>
        /// This method downloads a read only file.  It is assumed that the primary use case is to download a file and then open it for viewing.
        /// </summary>
        /// <param name="fileId">The file id to fetch</param>
        /// <param name="userId">The user whose auxiliary folder receives the file</param>
        /// <param name="version">The version of the file to retrieve</param>
        /// <param name="siteData">The portal encryption setting</param>
        /// <param name="progress">The progress implementor</param>
        /// <param name="cancelToken">The cancellation token source</param>
        public override Task<string> DownloadReadonlyFileAsync(Guid fileId, string userId, short version, SiteData siteData,
            IProgress<int> progress, CancellationToken cancelToken, bool forceNoEncryption = false)
        {
            // GetRandomFileName yields a random name with an extension; stripping the extension
            // leaves just the random stem, so each readonly download gets a fresh auxiliary file
            // name.
            var filePath = _fileWorkerPathManager.GetAbsoluteAuxFilePath(userId, System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetRandomFileName()));

            return DownloadFileAsync(fileId, version, siteData, progress, cancelToken, filePath, forceNoEncryption);
        }

        public override async Task<string> DownloadFile(Guid fileId, string userName, short version, SiteData siteData, bool forceNoEncryption = false)
        {
            // Created before the try, so the finally only runs once a channel exists; if Create
            // throws, there is nothing to close.
            var fileService = _fileServiceFactory.Create(_securityTokenProvider);
            try
            {
                var filePath = _fileWorkerPathManager.GetFilepath(userName, fileId, version);
                
                // StartNew runs the synchronous service call through the injected factory, and the
                // await resumes without the captured context.
                var fileDownloadMessage = await _taskFactory.StartNew(() => fileService.Download(new FileDownloadRequest()
                {
                    FileGuid = fileId,
                    Version = version
                })).ConfigureAwait(false);

                // Disposing FileData at the end of this block releases the downloaded stream even
                // when the write throws.
                using (fileDownloadMessage.FileData)
                {
                    if (forceNoEncryption)
                    {
                        // This changes the caller's SiteData object, so the disabled encryption
                        // mode stays on it after the call returns.
                        siteData.EncryptionMode = (int)TalraLio.Rest.Client.Org.Models.EncryptionMode.Disabled;
                    }

                    try
                    {
                        // No progress reporter and CancellationToken.None, so once started this
                        // write cannot report progress or be cancelled.
                        await _fileWorkerWriter.WriteFileToDisk(siteData, filePath, fileDownloadMessage.Length, fileDownloadMessage.FileData, null, CancellationToken.None);
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                        // Write failures are logged and replaced by an ApiException with
                        // UnableToWriteLocalFile; the original exception survives only in the log.
                        throw new ApiException(ErrorCode.UnableToWriteLocalFile, "Unable to write local file");
                    }
                }
                return filePath;
            }
            finally
            {
                CloseChannel(fileService);
            }
        }

        private Task<string> DownloadFileAsync(Guid fileId, short version, SiteData siteData, IProgress<int> progress,
            CancellationToken cancelToken, string fullPath, bool forceNoEncryption = false)
        {
            // Passing cancelToken to Task.Run only prevents the work from starting if it is
            // already cancelled. Once the work is running, cancellation reaches the writer through
            // the token given to WriteFileToDisk.
            return Task.Run(async () =>
            {
                var fileService = _fileServiceFactory.Create(_securityTokenProvider);
                try
                {
                    // This blocking call runs inside the Task.Run body, so it holds a thread-pool
                    // thread for its duration.
                    var fileDownloadMessage = fileService.Download(new FileDownloadRequest()
                    {
                        FileGuid = fileId,
                        Version = version
                    });

                    using (fileDownloadMessage.FileData)
                    {
                        if (forceNoEncryption)
                        {
                            siteData.EncryptionMode = (int)TalraLio.Rest.Client.Org.Models.EncryptionMode.Disabled;
                        }

                        try
                        {
                            // This may replace fullPath with a different path. Reassigning it
                            // before the write means the returned path and the deletion in the
                            // outer catch both refer to the name actually written.
                            fullPath = _fileVersionIncrementer.IncrementFileIfRequired(fullPath, null);
                            await _fileWorkerWriter.WriteFileToDisk(siteData, fullPath, fileDownloadMessage.Length,
                                fileDownloadMessage.FileData, progress, cancelToken, fileId);
                        }
                        catch (OperationCanceledException)
                        {
                            // Cancellation becomes an ApiException with FileDownloadCancelled,
                            // which the outer catch still sees, so the file at fullPath is
                            // deleted.
                            throw new ApiException(ErrorCode.FileDownloadCancelled, "The file download was cancelled");
                        }
                        catch (Exception e)
                        {
                            Logger.Error(e);
                            throw new ApiException(ErrorCode.UnableToWriteLocalFile, "Unable to write local file");
                        }
                    }

                    return fullPath;
                }
                catch (Exception)
                {
                    // Any failure inside the try, including the download call, deletes whatever
                    // exists at the current fullPath; throw rethrows the original exception with
                    // its stack intact.
                    _fileWorkerWriter.DeleteIfExists(fullPath);
                    throw;
                }
                finally
                {
                    CloseChannel(fileService);
                }
            }, cancelToken);
        }

        private static void CloseChannel(IFileService3 fileService)
        {
            // Disposing the channel closes it; both download paths reach this from their finally
            // blocks.
            var disposableClient = fileService as IDisposable;
            disposableClient.Dispose();
        }
    }
}
