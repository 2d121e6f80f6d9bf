/*
 * Downloads task files through the session's file service, skipping any file whose local path
 * already exists on disk. Attached files are fetched with unencrypted site data and linked files
 * with the security service's site data; other types are rejected by the single-file methods. The
 * public methods check the type and choose that flag, then hand off to two private workers: one
 * writes the new path onto the TaskFile, the other reports progress, honours cancellation, records
 * the path with the file service and returns it. Services are resolved from the session lazily and
 * cached.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using TalraLio.Client.API;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Core;
using Task = System.Threading.Tasks.Task;
using SiteData = TalraLio.Client.API.Model.SiteData;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class DownloadManager : IDownloadManager
    {
        private readonly ISession _session;
        private readonly IFileAccessor _fileAccessor;
        /// <summary>
        /// These three start null and are filled on first use by the properties at the end of the
        /// class.
        /// </summary>
        private ITaskService _taskService;
        private IFileService _fileService;
        private ISecurityService _securityService;

        public DownloadManager(ISession session, IFileAccessor fileAccessor)
        {
            _session = session;
            _fileAccessor = fileAccessor;
        }

        public async Task DownloadFile(TaskFile file)
        {
            if (file == null)
            {
                throw new ArgumentNullException(nameof(file));
            }

            // Attached means forceUnencrypted true and linked means false; GetSiteData turns that
            // flag into the site data sent with the request.
            if (file.Type == FileType.Attached)
            {
                await DownloadFile(file, true);
            }
            else if (file.Type == FileType.Linked)
            {
                await DownloadFile(file, false);
            }
            else
            {
                throw new ClientException(ErrorCode.WrongFileType);
            }
        }

        public async Task<string> DownloadFileAsync(TaskFile file, IProgress<int> progress, CancellationToken cancelToken)
        {
            if (file == null)
            {
                throw new ArgumentNullException(nameof(file));
            }

            if (file.Type == FileType.Attached)
            {
                return await DownloadFileAsync(file, progress, cancelToken, true);
            }

            if (file.Type == FileType.Linked)
            {
                return await DownloadFileAsync(file, progress, cancelToken, false);
            }

            throw new ClientException(ErrorCode.WrongFileType);
        }

        /// <summary>
        /// Files are downloaded one after another, not in parallel. Unlike the single-file methods,
        /// a file of any other type is skipped silently, and a failure stops the loop with earlier
        /// files already downloaded.
        /// </summary>
        public async Task DownloadFiles(IList<TaskFile> taskFiles)
        {
            if (taskFiles == null)
            {
                throw new ArgumentNullException(nameof(taskFiles));
            }

            foreach (var file in taskFiles)
            {
                if (file.Type == FileType.Attached)
                {
                    await DownloadFile(file, true).ConfigureAwait(false);
                }
                else if (file.Type == FileType.Linked)
                {
                    await DownloadFile(file, false).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// A null file is ignored here. The download runs only when FilePath is empty or the file
        /// is missing on disk, and the new path is written back onto the TaskFile. ApiException
        /// becomes ClientException with DownloadFileFailed; other exceptions propagate unchanged.
        /// </summary>
        private async Task DownloadFile(TaskFile file, bool forceUnencrypted)
        {
            if (file != null && (string.IsNullOrEmpty(file.FilePath) || !_fileAccessor.Exists(file.FilePath)))
            {
                try
                {
                    file.FilePath = await FileService.DownloadFile(file.Id, file.Version, GetSiteData(forceUnencrypted), forceUnencrypted).ConfigureAwait(false);
                }
                catch (ApiException ex)
                {
                    throw new ClientException(ErrorCode.DownloadFileFailed, ex);
                }
            }
        }

        private async Task<string> DownloadFileAsync(TaskFile file, IProgress<int> progress, CancellationToken cancelToken, bool forceUnencrypted)
        {
            if (file == null)
            {
                throw new ArgumentNullException(nameof(file));
            }

            // Same presence check as the other worker, but here the path is returned and passed to
            // UpdateFilePath instead of being stored on the TaskFile.
            if (string.IsNullOrEmpty(file.FilePath) || !_fileAccessor.Exists(file.FilePath))
            {
                try
                {
                    var filePath = await FileService.DownloadFileAsync(file.Id, file.Version, GetSiteData(forceUnencrypted), progress, cancelToken, forceUnencrypted);
                    FileService.UpdateFilePath(file.Id, filePath);
                    return filePath;
                }
                catch (ApiException ex)
                {
                    // Cancellation keeps its own code so callers can tell it apart. Other API
                    // failures map to DownloadFileFailed.
                    if (ex.ErrorCode == ErrorCode.DownloadFileCancelled)
                    {
                        throw new ClientException(ErrorCode.DownloadFileCancelled, ex);
                    }

                    throw new ClientException(ErrorCode.DownloadFileFailed, ex);
                }
            }

            // Already on disk, so the existing path is returned without any progress being
            // reported.
            return file.FilePath;
        }

        private SiteData GetSiteData(bool forceUnencrypted)
        {
            // Unencrypted requests get new site data with compliance mode None instead of the
            // security service's settings.
            if (forceUnencrypted)
            {
                return new SiteData { EncryptionMode = ComplianceMode.None };
            }

            return SecurityService.GetSiteData();
        }

        /// <summary>
        /// Each service is resolved from the session on first read and reused for the manager's
        /// lifetime.
        /// </summary>
        private ITaskService TaskService
        {
            get { return _taskService ?? (_taskService = _session.GetService<ITaskService>()); }
        }

        private IFileService FileService
        {
            get { return _fileService ?? (_fileService = _session.GetService<IFileService>()); }
        }

        private ISecurityService SecurityService
        {
            get { return _securityService ?? (_securityService = _session.GetService<ISecurityService>()); }
        }
    }
}
