/*
 * Copies data into attachment writers in 16 KB chunks, reporting percentage progress and checking
 * for cancellation. It also opens and deletes files through the file accessor. WriteFileToDisk
 * wraps a new file at fullPath in a writer built for the site data, then reads the download stream
 * until fileSize bytes arrive or the stream ends. On cancellation it clears the task file's stored
 * path through the path manager when an id is given, disposes the writer, deletes the partial file
 * and throws. The remaining methods pass straight through to the factory or the accessor.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Replication;
using TalraLio.Client.API.Services.Interfaces;
using Task = System.Threading.Tasks.Task;
using SiteData = TalraLio.Client.API.Model.SiteData;

namespace TalraLio.Client.API.Services.Workers
{
    internal class FileWorkerWriter : IFileWorkerWriter
    {
        /// <summary>
        /// 16384 bytes (16 KB) are read per step in both copy loops.
        /// </summary>
        private const int BufferSize = 16384;

        private readonly IAttachmentReaderWriterFactory _attachmentReaderWriterFactory;
        private readonly IFileAccessor _fileAccessor;
        private readonly IFileWorkerPathManager _fileWorkerPathManager;

        public FileWorkerWriter(IAttachmentReaderWriterFactory attachmentReaderWriterFactory,
            IFileAccessor fileAccessor, IFileWorkerPathManager fileWorkerPathManager)
        {
            _attachmentReaderWriterFactory = attachmentReaderWriterFactory ??
                                             throw new ArgumentNullException(nameof(attachmentReaderWriterFactory));
            _fileAccessor = fileAccessor ?? throw new ArgumentNullException(nameof(fileAccessor));
            _fileWorkerPathManager = fileWorkerPathManager ??
                                     throw new ArgumentNullException(nameof(fileWorkerPathManager));
        }

        /// <summary>
        /// Here progress must not be null, because it is used without the null check that
        /// WriteFileToDisk has. An empty stream returns on the first read, before any division by
        /// its zero length.
        /// </summary>
        public void WriteLocalFile(Stream fileStream, IProgress<int> progress, CancellationToken cancelToken,
            IAttachmentWriter attachmentWriter)
        {
            var size = Convert.ToDouble(fileStream.Length);
            var buffer = new byte[BufferSize];
            int count;
            double bytesWritten = 0;
            while ((count = fileStream.Read(buffer, 0, BufferSize)) > 0)
            {
                attachmentWriter.Write(buffer, 0, count);
                bytesWritten += count;
                // For example, with a 40000-byte stream the first chunk reports 16384 / 40000 *
                // 100 = 40.96, which Convert.ToInt32 rounds to 41.
                progress.Report(Convert.ToInt32((bytesWritten / size) * 100));

                // Checked after each chunk is written. Cancellation returns normally and leaves
                // the data written so far; it does not throw.
                if (cancelToken.IsCancellationRequested) return;
            }
        }
        public async Task WriteFileToDisk(SiteData siteData, string fullPath, long fileSize, Stream downloadStream,
            IProgress<int> progress, CancellationToken cancelToken, Guid? fileId = null)
        {
            // The using block disposes the writer when the copy ends normally.
            using (var fileStream = _attachmentReaderWriterFactory.CreateWriter(siteData,
                _fileAccessor.OpenWrite(fullPath)))
            {
                double totalBytesWritten = 0;
                var buffer = new byte[BufferSize];
                var offset = 0;
                // Ends when fileSize bytes have been read, when a read returns 0 because the
                // stream ended early, or on cancellation. A short stream ends without any error.
                while (offset < fileSize)
                {
                    var bytesRead = 0;
                    try
                    {
                        bytesRead = await downloadStream.ReadAsync(buffer, 0, buffer.Length, cancelToken);
                    }
                    catch (OperationCanceledException) when (cancelToken.IsCancellationRequested)
                    {
                        // Cancellation during a read leaves the loop instead of propagating, so
                        // the cleanup below still runs. An OperationCanceledException not caused
                        // by this token still propagates.
                        break;
                    }
                    if (bytesRead > 0)
                    {
                        fileStream.Write(buffer, 0, bytesRead);
                        totalBytesWritten += bytesRead;
                        // Progress is optional here. For example, with a fileSize of 32768, the
                        // first 16384 bytes report 50.
                        progress?.Report(
                            Convert.ToInt32((Convert.ToDouble(totalBytesWritten) / Convert.ToDouble(fileSize)) *
                                            100));

                        if (cancelToken.IsCancellationRequested) break;
                    }
                    else
                    {
                        break;
                    }

                    offset += bytesRead;
                }

                // Order matters. First the stored path is cleared, which also deletes the
                // previously stored file. Then the writer is disposed to release the file before
                // it is deleted. Finally an OperationCanceledException is thrown to the caller.
                if (cancelToken.IsCancellationRequested)
                {
                    if (fileId.HasValue) _fileWorkerPathManager.UpdateFilePath(String.Empty, fileId.Value);
                    fileStream.Dispose();
                    _fileAccessor.Delete(fullPath);
                    cancelToken.ThrowIfCancellationRequested();
                }
            }
        }

        public IAttachmentReader OpenRead(string filePath, SiteData siteData)
        {
            return _attachmentReaderWriterFactory.CreateReader(siteData, _fileAccessor.OpenRead(filePath), false);
        }

        public IAttachmentWriter OpenWrite(string filePath, SiteData siteData)
        {
            return _attachmentReaderWriterFactory.CreateWriter(siteData, _fileAccessor.OpenWrite(filePath));
        }

        public Stream OpenRead(string path)
        {
            return _fileAccessor.OpenRead(path);
        }

        public void Delete(string path)
        {
            _fileAccessor.Delete(path);
        }

        public void DeleteIfExists(string path)
        {
            // A missing file is a no-op instead of reaching Delete.
            if (_fileAccessor.Exists(path))
                Delete(path);
        }
    }
}
