using System;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Services.Interfaces
{
    /// <summary>
    /// Downloads, copies, opens and updates attachment files kept locally.
    /// </summary>
    public interface IFileService : IClientService
    {
        /// <summary>
        /// This method will firstly check the local file store for the existence of the attachment.  If it is unavailable then it
        /// will attempt to download it from the server.
        /// 
        /// It returns a file path to the attachment.
        /// </summary>
        Task<string> DownloadFile(Guid fileId, short version, Model.SiteData siteData, bool forceNoEncryption = false);

        /// <summary>
        /// Progress is reported as an int; the token cancels the download.
        /// </summary>
        Task<string> DownloadFileAsync(Guid fileId, short version, Model.SiteData siteData, IProgress<int> progress, CancellationToken cancelToken, bool forceNoEncryption = false);

        /// <summary>
        /// Same as DownloadFileAsync, for a copy opened read-only.
        /// </summary>
        Task<string> DownloadReadonlyFileAsync(Guid fileId, short version, Model.SiteData siteData, IProgress<int> progress, CancellationToken cancelToken, bool forceNoEncryption = false);

        /// <summary>
        /// Copies a local file into the attachment store and returns its new path.
        /// </summary>
        Task<string> CopyFileLocalAsync(string filePath, Model.SiteData siteData, IProgress<int> progress, CancellationToken cancelToken);

        /// <summary>
        /// Same copy from a stream, with the file name given separately.
        /// </summary>
        Task<string> CopyFileLocalAsync(System.IO.Stream fileStream, string fileName, Model.SiteData siteData, IProgress<int> progress, CancellationToken cancelToken);

        /// <summary>
        /// Opens an attachment for reading, handling the site's protection.
        /// </summary>
        IAttachmentReader OpenRead(string filePath, Model.SiteData siteData);

        /// <summary>
        /// Opens an attachment for writing, handling the site's protection.
        /// </summary>
        IAttachmentWriter OpenWrite(string filePath, Model.SiteData siteData);

        /// <summary>
        /// Will replace the filePath on file {fileId} with the provided filePath. The call assumes the file and its entry are created
        /// through copying assets, downloading from the api or creating the entities manually. Will start the upload process immedielty
        /// and as such should be run after the files has been copied to its destination.
        /// </summary>
        /// <param name="fileId"></param>
        /// <param name="filePath"></param>
        void UpdateFilePath(Guid fileId, string filePath);
    }
}
