/*
 * Writes local or downloaded streams to disk with progress and cancellation, opens files as
 * attachment readers and writers or raw streams, and deletes files.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Services.Workers
{
    internal interface IFileWorkerWriter
    {
        void WriteLocalFile(Stream fileStream, IProgress<int> progress, CancellationToken cancelToken, IAttachmentWriter attachmentWriter);
        /// <summary>
        /// fileSize is a long, so sizes beyond the int range fit; fileId is optional.
        /// </summary>
        System.Threading.Tasks.Task WriteFileToDisk(SiteData siteData, string fullPath, long fileSize, Stream downloadStream, IProgress<int> progress, CancellationToken cancelToken, Guid? fileId = default);
        IAttachmentReader OpenRead(string filePath, SiteData siteData);
        IAttachmentWriter OpenWrite(string filePath, SiteData siteData);
        void Delete(string path);
        void DeleteIfExists(string path);
        /// <summary>
        /// With SiteData, OpenRead returns an IAttachmentReader; this overload takes only a path
        /// and returns a raw Stream.
        /// </summary>
        Stream OpenRead(string path);
    }
}
