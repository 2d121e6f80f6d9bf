/*
 * Wraps a file worker so callers can download, copy and open attachment files without passing the
 * user. The session's user name is read once at construction and added to every download and copy
 * request. Each method forwards to the matching worker call and handles failures the same way: an
 * AggregateException is unwrapped to its inner exception, an ApiException passes through
 * unchanged, and any other exception is logged and converted with ToApiException. UpdateFilePath
 * has no error handling, so its exceptions reach the caller as thrown.
 */
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using System;
using System.Threading.Tasks;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers;
using TalraLio.Core;
using System.IO;
using System.Threading;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Model;
using SiteData = TalraLio.Client.API.Model.SiteData;

namespace TalraLio.Client.API.Services
{
    /// <summary>
    /// File service for file access functions
    /// </summary>
    internal class FileService : IFileService
    {        
        readonly ILogger _logger;
        readonly IFileWorker _fileWorker;
        /// <summary>
        /// Holds the user name copied from the session in the constructor, so later session changes
        /// are not seen by this service.
        /// </summary>
        readonly string _userName;

        public FileService(               
            ILogger logger, 
            IFileWorker fileWorker,
            ISessionInfo sessionInfo)
        {
            if (logger == null) throw new ArgumentNullException(nameof(logger));
            if (fileWorker == null) throw new ArgumentNullException(nameof(fileWorker));
            if (sessionInfo == null) throw new ArgumentNullException(nameof(sessionInfo));
            // A session without user info is refused here because the user name is read from it a
            // few lines below.
            if (sessionInfo.UserInfo == null) throw new ArgumentException(nameof(sessionInfo));
            
            _logger = logger;
            _fileWorker = fileWorker;
            _userName = sessionInfo.UserInfo.UserName;
        }

        public async Task<string> DownloadFile(
            Guid fileId, 
            Int16 version, 
            SiteData siteData, 
            bool forceNoEncryption = false)
        {
            try
            {
                var localpath =
                    await _fileWorker.DownloadFile(fileId, _userName, version, siteData, forceNoEncryption)
                    .ConfigureAwait(false);
                return localpath;
            }
            catch (AggregateException e)
            {
                // The inner exception is rethrown in place of the aggregate. Because it is thrown
                // from inside this catch block, the ApiException and Exception handlers below
                // never see it, so it is neither logged nor converted.
                if (e.InnerException != null)
                {
                    throw e.InnerException;
                }
                else
                {
                    throw;
                }
            }
            catch (ApiException)
            {
                // ApiException is already the API's error type, so it skips logging and
                // conversion. This clause must stay before the general Exception clause.
                throw;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                // Logs the exception, then converts it with ToApiException using a
                // download-specific message and the logger.
                throw ex.ToApiException("Failed to download file", _logger);
            }
        }

        public async Task<string> DownloadFileAsync(
            Guid fileId,
            Int16 version,
            SiteData siteData,
            IProgress<int> progress,
            CancellationToken cancelToken,
            bool forceNoEncryption = false)
        {
            try
            {
                // Unlike DownloadFile, this await has no ConfigureAwait, so the continuation
                // resumes on the caller's captured context when there is one. Progress and
                // cancellation go straight to the worker.
                return await _fileWorker.DownloadFileAsync(fileId, _userName, version, siteData, progress, cancelToken, forceNoEncryption);
            }
            catch (AggregateException e)
            {
                if (e.InnerException != null)
                {
                    throw e.InnerException;
                }
                else
                {
                    throw;
                }
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                throw ex.ToApiException("Failed to download file", _logger);
            }
        }

        public async Task<string> DownloadReadonlyFileAsync(
            Guid fileId,
            Int16 version,
            SiteData siteData,
            IProgress<int> progress,
            CancellationToken cancelToken,
            bool forceNoEncryption = false)
        {
            try
            {
                // Follows the same flow as DownloadFileAsync but goes through the worker's
                // read-only download call.
                return await _fileWorker.DownloadReadonlyFileAsync(fileId, _userName, version, siteData, progress, cancelToken, forceNoEncryption);
            }
            catch (AggregateException e)
            {
                if (e.InnerException != null)
                {
                    throw e.InnerException;
                }
                else
                {
                    throw;
                }
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                throw ex.ToApiException("Failed to download file", _logger);
            }
        }

        public Task<string> CopyFileLocalAsync(
            string filePath, 
            SiteData siteData, 
            IProgress<int> progress, 
            CancellationToken cancelToken)
        {
            try
            {
                // This method is not async and returns the worker's task directly, so these catch
                // blocks only see exceptions thrown while the call is being started. A fault
                // inside the returned task reaches whoever awaits it, without logging or
                // conversion.
                return _fileWorker
                    .CopyFileLocalAsync(filePath, _userName, siteData, progress, cancelToken);
            }
            catch (AggregateException e)
            {
                if (e.InnerException != null)
                {
                    throw e.InnerException;
                }
                else
                {
                    throw;
                }
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                throw ex.ToApiException("Failed to copy file to file store", _logger);
            }
        }

        public Task<string> CopyFileLocalAsync(
            System.IO.Stream fileStream,
            string fileName,
            SiteData siteData,
            IProgress<int> progress,
            CancellationToken cancelToken)
        {
            try
            {
                // This is the stream variant, where the file name travels separately from the
                // stream. As above, only synchronous exceptions reach the catch blocks.
                return _fileWorker
                    .CopyFileLocalAsync(fileStream, fileName, _userName, siteData, progress, cancelToken);
            }
            catch (AggregateException e)
            {
                if (e.InnerException != null)
                {
                    throw e.InnerException;
                }
                else
                {
                    throw;
                }
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                throw ex.ToApiException("Failed to copy file to file store", _logger);
            }
        }

        public IAttachmentReader OpenRead(
            string filePath, 
            SiteData siteData)
        {
            try
            {
                // There is no AggregateException clause here because the call is synchronous; any
                // non-API failure is logged and converted.
                var reader = _fileWorker
                    .OpenRead(filePath, siteData);
                return reader;
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                throw ex.ToApiException("Failed to open file", _logger);
            }
        }

        public IAttachmentWriter OpenWrite(
            string filePath, 
            SiteData siteData)
        {
            try
            {
                // Mirrors OpenRead but asks the worker for a writer.
                var reader = _fileWorker
                    .OpenWrite(filePath, siteData);
                return reader;
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                throw ex.ToApiException("Failed to open file", _logger);
            }
        }

        public void UpdateFilePath(Guid fileId, string filePath)
        {
            // Forwarded without a try block, so any worker exception reaches the caller unlogged
            // and unconverted.
            _fileWorker.UpdateFilePath(fileId, filePath);
        }
    }
}
