/*
 * Holds the writer, path manager and logger that the download subclasses share, and copies content
 * into a per-user aux path. The stream copy opens a writer for the target path, lets the writer
 * move the stream into it, then checks the token and deletes the partial file when cancelled. The
 * path copy opens the source file, hands its stream to the stream copy and waits for it, so both
 * copies end in the same aux location and raise the same ApiException codes. OpenRead, OpenWrite
 * and UpdateFilePath pass straight through to the writer and path manager.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Logging;
using TalraLio.Core;
using SiteData = TalraLio.Client.API.Model.SiteData;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Client.API.Services.Workers
{
    /// <summary>
    /// Shared local-copy logic. Subclasses provide the download variants.
    /// </summary>
    internal abstract class FileWorkerBase : IFileWorker
    {
        /// <summary>
        /// Because this is a public const, its value is copied into any assembly compiled against
        /// it, so those callers must be rebuilt when it changes. 0x4000 is 16,384 bytes.
        /// </summary>
        public const int DefaultChunkSizeInBytes = 0x4000; //16K

        protected readonly IFileWorkerWriter _fileWorkerWriter;
        protected readonly IFileWorkerPathManager _fileWorkerPathManager;
        /// <summary>
        /// ApiFileWorker passes logger?.ForContext&lt;ApiFileWorker&gt;(), so a null logger arrives
        /// here as null and the check below rejects it.
        /// </summary>
        protected ILogger Logger { get; }

        protected FileWorkerBase(
            IFileWorkerWriter fileWorkerWriter,
            IFileWorkerPathManager fileWorkerPathManager,
            ILogger logger
        )
        {
            _fileWorkerWriter = fileWorkerWriter ?? throw new ArgumentNullException(nameof(fileWorkerWriter));
            _fileWorkerPathManager = fileWorkerPathManager ?? throw new ArgumentNullException(nameof(fileWorkerPathManager));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public abstract Task<string> DownloadFileAsync(
            Guid fileId,
            string userName,
            short version,
            SiteData siteData,
            IProgress<int> progress,
            CancellationToken cancelToken,
            bool forceNoEncryption = false
        );

        public abstract Task<string> DownloadFile(Guid fileId, string userName, short version, SiteData siteData, bool forceNoEncryption = false);

        public abstract Task<string> DownloadReadonlyFileAsync(
            Guid fileId,
            string userId,
            short version,
            SiteData siteData,
            IProgress<int> progress,
            CancellationToken cancelToken,
            bool forceNoEncryption = false);

        public Task<string> CopyFileLocalAsync(
            System.IO.Stream fileStream,
            string fileName,
            string userId,
            SiteData siteData,
            IProgress<int> progress,
            CancellationToken cancelToken
        )
        {
            // Passing the token to Task.Run means a token that is already cancelled stops the work
            // before it starts, and the task ends as cancelled instead of throwing ApiException.
            return Task.Run(
                () =>
                {
                    try
                    {
                        var fullPath = _fileWorkerPathManager.GetAbsoluteAuxFilePath(userId, fileName);
                        // The using block closes the writer before the cancellation check, so the
                        // file is no longer held open when it is deleted below.
                        using (var writer = OpenWrite(fullPath, siteData))
                        {
                            // fileStream is only read here and never disposed, so the caller keeps
                            // ownership of it.
                            _fileWorkerWriter.WriteLocalFile(fileStream, progress, cancelToken, writer);
                        }

                        // The writer may return early when cancelled, so the partial file is
                        // deleted here before the cancellation is raised.
                        if (cancelToken.IsCancellationRequested)
                        {
                            _fileWorkerWriter.Delete(fullPath);
                            cancelToken.ThrowIfCancellationRequested();
                        }

                        return fullPath;
                    }
                    catch (OperationCanceledException)
                    {
                        // This catch has to stay before the general one. The cancellation is not
                        // logged and carries no inner exception, so callers can tell it apart only
                        // by its error code.
                        throw new ApiException(ErrorCode.ERROR_WORKER_FILE_WORKER_FILE_TRANSFER_CANCELLED,
                            "The file download was cancelled");
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                        // Any other failure is logged and wrapped with the original as the inner
                        // exception. That includes the path lookup and opening the writer.
                        throw new ApiException(ErrorCode.ERROR_FILEWORKER_FILEREADWRITE_PROBLEM, "Unable to write local file", e);
                    }
                },
                cancelToken);
        }

        public Task<string> CopyFileLocalAsync(
            string filePath,
            string userId,
            SiteData siteData,
            IProgress<int> progress,
            CancellationToken cancelToken
        )
        {
            return Task.Run(
                () =>
                {
                    try
                    {
                        // This one-argument OpenRead returns the raw source stream. The using
                        // block disposes it once the copy returns or fails.
                        using (var inputStream = _fileWorkerWriter.OpenRead(filePath))
                        {
                            // The copy keeps the source's file name, so a source named report.pdf
                            // lands as report.pdf in the user's aux folder, whatever its
                            // directory. Two sources with the same name therefore target the same
                            // path.
                            var fileName = System.IO.Path.GetFileName(filePath);
                            // Calling .Result blocks this pool thread while the inner Task.Run
                            // does the work on another thread. Any fault in the inner task comes
                            // back wrapped in an AggregateException, which is handled below.
                            var localPath = CopyFileLocalAsync(
                                inputStream,
                                fileName,
                                userId,
                                siteData,
                                progress,
                                cancelToken).Result;
                            return localPath;
                        }
                    }
                    catch (AggregateException e)
                    {
                        // Unwraps the exception so callers get the inner ApiException itself.
                        // Rethrowing this way replaces its stack trace. Exceptions from OpenRead
                        // aren't aggregates and pass through unchanged.
                        throw e.InnerException;
                    }
                },
                cancelToken);
        }

        public IAttachmentReader OpenRead(string filePath, SiteData siteData)
        {
            return _fileWorkerWriter.OpenRead(filePath, siteData);
        }

        public IAttachmentWriter OpenWrite(string filePath, SiteData siteData)
        {
            return _fileWorkerWriter.OpenWrite(filePath, siteData);
        }

        public void UpdateFilePath(Guid fileId, string filePath)
        {
            // The arguments are passed to the path manager in the reverse order from this method's
            // parameters.
            _fileWorkerPathManager.UpdateFilePath(filePath, fileId);
        }
    }
}
