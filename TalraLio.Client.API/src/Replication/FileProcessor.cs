/*
 * Replicates a task's files to the server in one session: Process checks the batch, then sends
 * creates and updates, then link records, then deletions, each step only if the token is not yet
 * cancelled. Uploads go either through separate service channels in parallel or, when the API is
 * enabled, one at a time through the file API, with each result registered on one shared service
 * channel. File contents are read through the file accessor, with relative paths resolved against
 * a root fixed at construction. Each file is wrapped in a reader stream that receives site data
 * fetched once and cached. Failures from either upload path become FileException values carrying
 * an ErrorCode, while ClearFileAction and RemoveFiles reset actions or delete rows through a unit
 * of work and queue housekeeping records.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Api.Files.Client.Exceptions;
using TalraLio.Api.Files.Client.Models;
using TalraLio.Client.API.Configuration;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Telemetry;
using TalraLio.Client.API.Data.Extensions;
using TalraLio.Client.API.Services.Providers;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.Common.Configuration;
using TalraLio.Core;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Interfaces;
using TalraLio.Services.Common.Model;
using TalraLio.Services.Common.Model.Files;
using TalraLio.Services.Factory.Interfaces;
using File = TalraLio.Services.Common.Model.Files.File;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Mapping;
using SiteData = TalraLio.Client.API.Model.SiteData;
using Task = System.Threading.Tasks.Task;
using TaskFile = TalraLio.Client.API.Data.Model.TaskFile;
using AuxFileData = TalraLio.Client.API.Data.Model.AuxFileData;

namespace TalraLio.Client.API.Replication
{
    /// <summary>
    /// The only field written after construction is _siteData; every other dependency is fixed by
    /// the constructor.
    /// </summary>
    internal class FileProcessor : IFileProcessor
    {
        public const int DefaultChunkSizeInBytes = 65536;
        /// <summary>
        /// Hard ceiling for uploads: a configured megabyte limit above this is lowered to it, and
        /// it is also used when the setting is missing or unparsable.
        /// </summary>
        private const long DefaultMaxFileSizeInBytes = 104857600; //100 MB
        /// <summary>
        /// Added on top of the maximum before comparing, so by default a file may be up to
        /// 104857600 + 200 = 104857800 bytes.
        /// </summary>
        private const long DefaultFileSizeBufferInBytes = 200;

        /// <summary>
        /// Read as whole megabytes, then converted with MegabyteToByte.
        /// </summary>
        private const string MaxFileUploadSizeSettingName = "MaxFileUploadSizeMB";
        /// <summary>
        /// Read as raw bytes, with no ceiling applied.
        /// </summary>
        private const string FileSizeBufferSettingName = "FileSizeBufferInBytes";

        private readonly IHubServiceProvider _hubServiceProvider;
        private readonly IFileAccessor _fileAccessor;
        private readonly string _rootDirectory;
        private readonly ILogger _logger;
        private readonly IAttachmentReaderWriterFactory _readerFactory;
        private readonly IParallelOptionsProvider _parallelOptionsProvider;
        private readonly IConfigEditor _configEditor;
        private readonly IServiceFactory<IFileService3> _fileServiceFactory;
        private readonly ISecurityTokenProvider _securityTokenProvider;
        private readonly Func<IFileApiProvider> _fileApiProvider;
        private readonly IConfigurationHelper _configurationHelper;
        /// <summary>
        /// Fetched from the hub on the first Process call and reused by later calls; every reader
        /// stream created for an upload receives it.
        /// </summary>
        private SiteData _siteData;

        /// <summary>
        /// Seven dependencies are null-checked; configEditor, fileApiProvider and
        /// configurationHelper are stored as given, and pathHelper is used at once to fix the root
        /// directory for all later path resolution.
        /// </summary>
        public FileProcessor(IHubServiceProvider hubServiceProvider,
                             IServiceFactory<IFileService3> fileServiceFactory,
                             ISecurityTokenProvider securityTokenProvider,
                             IFileAccessor fileAccessor,
                             IPathHelper pathHelper,
                             ILogger logger,
                             IAttachmentReaderWriterFactory readerFactory,
                             IParallelOptionsProvider parallelOptionsProvider,
                             Func<IFileApiProvider> fileApiProvider,
                             IConfigurationHelper configurationHelper,
                             IConfigEditor configEditor)
        {
            _hubServiceProvider = hubServiceProvider ?? throw new ArgumentNullException(nameof(hubServiceProvider));
            _fileServiceFactory = fileServiceFactory ?? throw new ArgumentNullException(nameof(fileServiceFactory));
            _securityTokenProvider = securityTokenProvider ?? throw new ArgumentNullException(nameof(securityTokenProvider));
            _fileAccessor = fileAccessor ?? throw new ArgumentNullException(nameof(fileAccessor));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _readerFactory = readerFactory ?? throw new ArgumentNullException(nameof(readerFactory));
            _parallelOptionsProvider = parallelOptionsProvider ?? throw new ArgumentNullException(nameof(parallelOptionsProvider));
            _configEditor = configEditor;
            _fileApiProvider = fileApiProvider;
            _configurationHelper = configurationHelper;
            _rootDirectory = pathHelper.GetRootPath();
        }
        
        /// <summary>
        /// Validation runs on the whole batch before anything is sent, so one bad file rejects the
        /// batch. The three lists below do not overlap, and files whose Action is None fall into
        /// none of them. A failure during upload leaves links and deletions unsent.
        /// </summary>
        public void Process(IEnumerable<TaskFile> taskFiles, Guid sessionId, int taskType, CancellationToken cancellationToken)
        {
            // Materialised once because validation and the three filters below scan it repeatedly;
            // a lazy source would otherwise be re-enumerated each time.
            var files = taskFiles.ToList();

            if(_siteData == null)
            {
                // The hub's SiteDetails are mapped to the client SiteData model; later calls skip
                // this round trip.
                _siteData = _hubServiceProvider.GetInstance().GetSiteDetails().Map<SiteDetails, SiteData>();
            }

            ValidateFiles(files, taskType);

            try
            {
                // Creates and updates that carry content: plain files, or auxiliary files whose
                // AuxFileData is not a link. A file with no AuxFileData counts here.
                var files2Upload = files.Where(f => (f.Action == ProcessingFileAction.Create || f.Action == ProcessingFileAction.Update) &&
                                                         (f.AuxFileData == null || f.AuxFileData.Type != AuxiliaryType.Link)).ToList();
                // Links are chosen by AuxFileData.Type rather than the file's own Type, and go to
                // the server as Link records instead of uploaded content.
                var links = files.Where(f => (f.Action == ProcessingFileAction.Create || f.Action == ProcessingFileAction.Update) &&
                                                    f.AuxFileData != null && f.AuxFileData.Type == AuxiliaryType.Link).ToList();

                var files2Delete = files.Where(f => f.Action == ProcessingFileAction.Delete).ToList();

                // Cancellation is checked here only between phases; the token is also passed down
                // so the uploads can observe it.
                if (cancellationToken.IsCancellationRequested == false && files2Upload.Any())
                {
                    UploadFiles(sessionId, files2Upload, cancellationToken);
                }

                // Returning early avoids opening a service channel when only uploads were needed.
                if (!links.Any() && !files2Delete.Any())
                {
                    return;
                }

                // One channel serves both the link call and the delete call, and the finally block
                // closes it even if either throws.
                var fileService = _fileServiceFactory.Create(_securityTokenProvider,true, TokenAction.SessionOpen);

                try
                {
                    if (cancellationToken.IsCancellationRequested == false && links.Any())
                    { 
                        // Each TaskFile is mapped to a Link and the whole list is sent in one
                        // call.
                        fileService.AddLinks(sessionId,
                                             links.Select(taskFile => taskFile.Map<TaskFile, Link>()).ToList());
                    }
                

                    
                    if (cancellationToken.IsCancellationRequested == false && files2Delete.Any())
                    { 
                        // Deletion is sent by id only; the local TaskFile rows are not touched
                        // here.
                        DeleteFiles(fileService, sessionId, files2Delete);
                    }
                }
                finally
                {
                    ChannelHelper.CloseChannel(fileService);
                }
            }
            catch (AggregateException aex)
            {
                // Only the parallel services path throws AggregateException. The whole aggregate
                // is logged, then just its first inner exception propagates, which is either a
                // FileException or the cancellation exception rethrown by UploadFile.
                _logger.Error(aex, "One or more errors occured during file upload processing.");
                throw aex.InnerExceptions.First();
            }
        }

        /// <summary>
        /// Resets each pending action to None and marks the row updated in the unit of work; files
        /// already at None are skipped, so no needless update is issued. Nothing is committed here.
        /// </summary>
        public void ClearFileAction(IUnitOfWork unitOfWork,
                                    IEnumerable<TaskFile> files)
        {
            var taskFileRepo = unitOfWork.GetRepository<TaskFile>();

            foreach (var updatedFile in files.Where(f => f.Action != ProcessingFileAction.None))
            {
                updatedFile.Action = ProcessingFileAction.None;

                taskFileRepo.Update(updatedFile);
            }
        }

        /// <summary>
        /// For each file, a housekeeping record is queued first, then its AuxFileData row and the
        /// TaskFile itself are deleted through the same unit of work.
        /// </summary>
        public void RemoveFiles(IUnitOfWork unitOfWork, IEnumerable<TaskFile> files)
        {
            var taskFileRepo = unitOfWork.GetRepository<TaskFile>();
            var auxFileDataRepo = unitOfWork.GetRepository<AuxFileData>();
            var houseKeepingRepo = unitOfWork.GetRepository<HousekeepingFile>();

            foreach (var deletedFile in files)
            {
                // The housekeeping record is keyed by the file's Id, so a later removal with the
                // same Id does not add a second record.
                HousekeepFileIfRequired(houseKeepingRepo, deletedFile);

                if (deletedFile.AuxFileData != null)
                {
                    auxFileDataRepo.Delete(deletedFile.AuxFileData);
                }

                taskFileRepo.Delete(deletedFile);
            }
        }

        /// <summary>
        /// Adds a HousekeepingFile carrying the deleted file's Id and path. It is skipped when a
        /// record with that Id already exists, when the file is a reference aux file, or when it
        /// has no path.
        /// </summary>
        private static void HousekeepFileIfRequired(IRepository<HousekeepingFile> houseKeepingRepo, TaskFile deletedFile)
        {
            var existingDeletedFileHousekeeping = houseKeepingRepo.GetById(deletedFile.Id);

            //if the file didn't exist in the api don't bother housekeeping
            if (existingDeletedFileHousekeeping == null
                &&
                !deletedFile.IsReferenceAuxFile()
                &&
                !string.IsNullOrEmpty(deletedFile.FilePath))
            {
                var housekeepingFile = new HousekeepingFile
                {
                    Id = deletedFile.Id,
                    FilePath = deletedFile.FilePath
                };

                houseKeepingRepo.Add(housekeepingFile);
            }
        }

        /// <summary>
        /// The choice is read from configuration on every call, so a changed setting affects the
        /// next batch.
        /// </summary>
        private void UploadFiles(Guid sessionId, IEnumerable<TaskFile> files, CancellationToken cancellationToken)
        {
            if (_configurationHelper.IsApiEnabled)
            {
                UploadFilesUsingApi(sessionId, files, cancellationToken);
            }
            else
            {
                UploadFilesUsingServices(sessionId, files, cancellationToken);
            }

        }

        /// <summary>
        /// Each file uploads on its own channel, with concurrency set by the options provider.
        /// Failures are queued rather than thrown, so every running iteration finishes; they are
        /// then rethrown together as one AggregateException for Process to unwrap.
        /// </summary>
        private void UploadFilesUsingServices(Guid sessionId, IEnumerable<TaskFile> files, CancellationToken cancellationToken)
        {
            var exceptions = new ConcurrentQueue<Exception>();

            Parallel.ForEach(files, _parallelOptionsProvider.Get(), (file, loopState) =>
            {
                try
                {
                    // A non-cancellation failure inside calls loopState.Stop, so iterations not
                    // yet started are skipped, while those already running continue.
                    UploadFile(file, sessionId, loopState, cancellationToken);
                }
                catch (Exception ex)
                {
                    exceptions.Enqueue(ex);
                }
            });

            if (exceptions.Count > 0)
            {
                throw new AggregateException(exceptions);
            }
        }


        /// <summary>
        /// Uploads Files to the API. 
        /// </summary>
        /// <remarks>
        /// DO NOT parallelize the upload of files otherwise the API will be pounded with file upload requests.
        /// If there are a lot of files then a server may receive a lot of on-demand download requests causing performance issues.
        /// </remarks>
        /// <param name="sessionId"></param>
        /// <param name="filesToUpload"></param>
        /// <param name="cancellationToken"></param>
        private void UploadFilesUsingApi(Guid sessionId, IEnumerable<TaskFile> filesToUpload, CancellationToken cancellationToken)
        {
            // Creation ignores the Guid argument; the id the API returns is used afterwards.
            Func<Stream, FileMetadataModel, Guid, CancellationToken, Task<CreateFileInfoModel>> fileApiCreateFilefileApiCreateFile = (fileContent, fileMetadataModel, _, ct) => _fileApiProvider().CreateFile(fileContent, fileMetadataModel, ct);
            // Update targets the existing file id that ProcessFileUsingAPIs passes in.
            Func<Stream, FileMetadataModel, Guid, CancellationToken, Task<CreateFileInfoModel>> fileApiUpdateFilefileApiCreateFile = (fileContent, fileMetadataModel, fileId, ct) => _fileApiProvider().UpdateFile(fileId, fileContent, fileMetadataModel, ct);

            // One channel serves the registration of every uploaded file and is closed after the
            // loop, whether it succeeds or fails.
            var fileService = _fileServiceFactory.Create(_securityTokenProvider,true, TokenAction.SessionOpen);

            // Select is lazy, so each upload starts only when the loop below enumerates it.
            var fileUploadTasks = filesToUpload.Select(async file =>
            {
                // Only Create and Update reach this method, so anything that is not Create is
                // treated as an update.
                if (file.Action == ProcessingFileAction.Create)
                {
                    await ProcessFileUsingAPIs(sessionId, file, fileService, cancellationToken, fileApiCreateFilefileApiCreateFile);
                }
                else
                {
                    await ProcessFileUsingAPIs(sessionId, file, fileService, cancellationToken, fileApiUpdateFilefileApiCreateFile);
                }
            });

            try
            {
                // Each task finishes before the next starts. GetResult rethrows the failure, not
                // an AggregateException, so the catch in Process does not see it.
                foreach (var fileUploadTask in fileUploadTasks)
                {
                    fileUploadTask.GetAwaiter().GetResult();
                }
            }
            finally
            {
                ChannelHelper.CloseChannel(fileService);
            }
        }

        /// <summary>
        /// Sends the content to the file API, then registers the stored file with the file service
        /// using the id and version the API returned, so the service record matches the API copy.
        /// Every exception, cancellation included, is passed through GenerateFileException.
        /// </summary>
        private async Task ProcessFileUsingAPIs(Guid sessionId, TaskFile file, IFileService3 fileService, CancellationToken cancellationToken, Func<Stream, FileMetadataModel, Guid, CancellationToken, Task<CreateFileInfoModel>> fileOperation)
        {
            try
            {
                var fileMetadataModel = file.ToAPIFileMetaData();
                using var stream = _fileAccessor.OpenRead(GetFilePath(file));
                // The audio flag selects how the reader stream wraps the raw file; it relies on
                // the site data that Process caches before uploading.
                using (var fileContent = _readerFactory.CreateReaderStream(_siteData, stream, file.Type == AuxiliaryType.Audio))
                {
                    CreateFileInfoModel response = await fileOperation(fileContent, fileMetadataModel, file.Id, cancellationToken);
                    var servicesFile = ConvertTaskFileToFile(file);
                    // The API's version and id replace the local ones, with the version narrowed
                    // to short to fit the File model.
                    servicesFile.Version = (short)response.Version;
                    servicesFile.Id = response.Id;
                    // Registration happens only after the API call succeeds, so a failed upload is
                    // never registered.
                    fileService.RegisterApiFileUpload(sessionId, servicesFile);
                }
            }
            catch (Exception exception)
            {
                // For API HTTP failures GenerateFileException throws the converted exception
                // itself, so this throw is reached only in the other cases.
                throw GenerateFileException(exception, file);
            }
        }

        /// <summary>
        /// All ids go in one request; any failure is wrapped as an API exception with a fixed
        /// message and logged through the extension.
        /// </summary>
        private void DeleteFiles(IFileService3 fileService, Guid sessionId, IEnumerable<TaskFile> files)
        {
            try
            {
                fileService.DeleteFiles(sessionId, files.Select(x => x.Id));
            }
            catch (Exception ex)
            {
                throw ex.ToApiException("An error occurred trying to delete files", _logger);
            }
        }

        /// <summary>
        /// Opens a fresh channel, streams the file inside a FileUploadMessage, and closes the
        /// channel in every case once it exists. The cancellation check comes after the channel is
        /// created, so a cancelled iteration still opens and closes one.
        /// </summary>
        private void UploadFile(TaskFile taskFile, Guid sessionId, ParallelLoopState loopState, CancellationToken cancellationToken)
        {
            IFileService3 fileService = null;

            try
            {
                fileService = _fileServiceFactory.Create(_securityTokenProvider, true, TokenAction.SessionOpen);
                cancellationToken.ThrowIfCancellationRequested();
                using var stream = _fileAccessor.OpenRead(GetFilePath(taskFile));
                using (var fileContent = _readerFactory.CreateReaderStream(_siteData, stream, taskFile.Type == AuxiliaryType.Audio))
                {
                    var message = new FileUploadMessage
                    {
                        SessionId = sessionId,
                        File = ConvertTaskFileToFile(taskFile),
                        FileData = fileContent,
                    };

                    fileService.UploadFile(message);
                }
            }
            catch (OperationCanceledException ocEx)
            {
                // Cancellation is logged at info level and rethrown unchanged, without stopping
                // the loop or being mapped to a FileException.
                _logger.Info(ocEx, "Upload file operation was cancelled");
                throw;
            }
            catch (Exception ex)
            {
                // Stopping first keeps iterations that have not started from opening more channels
                // after a failure.
                loopState.Stop();
                throw GenerateFileException(ex, taskFile);
            }
            finally
            {
                if (fileService != null)
                {
                    ChannelHelper.CloseChannel(fileService);
                }
            }
        }

        /// <summary>
        /// Returns null for an empty path. Audio paths are always joined to the root. Other paths
        /// are tested for being rooted after leading separators are stripped, because Path.Combine
        /// returns a rooted second path unchanged. For example, on Windows '\docs\a.pdf' becomes
        /// root\docs\a.pdf, while 'C:\docs\a.pdf' is returned as given.
        /// </summary>
        private string GetFilePath(TaskFile file)
        {
            if (string.IsNullOrEmpty(file.FilePath))
            {
                return null;
            }

            if (file.Type == AuxiliaryType.Audio)
            {
                return Path.Combine(_rootDirectory, file.FilePath);
            }

            return Path.IsPathRooted(file.FilePath.TrimStart(Path.DirectorySeparatorChar))
                    ? file.FilePath
                    : Path.Combine(_rootDirectory, file.FilePath.TrimStart(Path.DirectorySeparatorChar));
        }

        private void ValidateFiles(List<TaskFile> files, int taskType)
        {
            // Counts matches for each file in turn, so the cost grows with the square of the batch
            // size; any id that appears twice fails the batch.
            if (files.Any(file => files.Count(f => f.Id == file.Id) > 1))
            {
                throw new ApiException("More than one taskFile in the collection has the same id");
            }

            // Each file is compared with the first file's TaskId; an empty list passes, since Any
            // finds nothing and First is never called.
            if (files.Any(file => file.TaskId != files.First().TaskId))
            {
                throw new ApiException("Each taskFile in the collection must have the same task id");
            }

            if (files.Count(file => file.Type == AuxiliaryType.Audio) > 1)
            {
                throw new ApiException("More than one audio file in collection");
            }

            // This check must come before the size filter below, which dereferences AuxFileData
            // for every Auxiliary file.
            if (files.Any(file => file.Type == AuxiliaryType.Auxiliary && file.AuxFileData == null))
            {
                throw new ApiException(ErrorCode.MissingAuxFilePropertiesInRequestValidation, "Auxilary Data should not be null for Auxilary Files");
            }

            // Because && binds tighter than ||, this selects files with no AuxFileData, or whose
            // aux type is none of Audio, Image or Link.
            var auxiliaryFiles = files.Where(file=> file.AuxFileData == null || file.AuxFileData.Type != AuxiliaryType.Audio &&
                                                                        file.AuxFileData.Type != AuxiliaryType.Image &&
                                                                        file.AuxFileData.Type != AuxiliaryType.Link).ToList();
            
            // The path rule applies only to the Normal task type; other task types may carry such
            // files without a path.
            if (auxiliaryFiles.Any(file => string.IsNullOrWhiteSpace(file.FilePath)) && taskType == TaskTypeRestricted.Normal)
            {
                throw new ApiException(ErrorCode.MissingFilePathErrorInRequestValidation, "At least one of the files does not have a valid file path");
            }

            // Reads as Audio, or Auxiliary whose aux type is not Link; links are not uploaded as
            // content, so there is no file to measure.
            var filesToValidateSizeFor =  files.Where(file => (file.Type == AuxiliaryType.Audio || 
                                                              (file.Type == AuxiliaryType.Auxiliary) &&
                                                               file.AuxFileData.Type != AuxiliaryType.Link));

            ValidateFileSizes(filesToValidateSizeFor);
        }

        private void ValidateFileSizes(IEnumerable<TaskFile> taskFiles)
        {
            // The limit is read from configuration again on each validation, so setting changes
            // apply to the next batch.
            long maximumFileSizeInBytes = GetMaximumAcceptedFileSize() + GetFileSizeBufferInBytes();

            foreach (var taskFile in taskFiles)
            {
                // The path is resolved the same way as for upload, so the size is measured on the
                // file that will be read.
                var path = !string.IsNullOrEmpty(taskFile.FilePath) ? GetFilePath(taskFile) : string.Empty;

                if (string.IsNullOrEmpty(path))
                {
                    break;
                }

                long fileSizeInBytes = _fileAccessor.FileSize(path);
                if (fileSizeInBytes > maximumFileSizeInBytes)
                {
                    // Integer division truncates: a 104857801-byte file, just over the default
                    // limit, is reported as 100 MB.
                    long fileSizeInMb = fileSizeInBytes / 1024 / 1024;

                    throw new FileException(taskFile, ErrorCode.MaximumFileSizeExceededInRequestValidation, $"Task file exceeded size limit. File size is: {fileSizeInMb} MB. {Environment.NewLine}" +
                        $"Task ID: {taskFile.TaskId}. File path: {taskFile.FilePath}");
                }
            }
        }

        /// <summary>
        /// Example: a setting of '50' gives 52428800 bytes, '500' is capped to 104857600, and a
        /// missing or non-numeric value falls back to 104857600.
        /// </summary>
        private long GetMaximumAcceptedFileSize()
        {
            string maximumFileSizeSetting = _configEditor.GetAppSetting(MaxFileUploadSizeSettingName);

            long maximumFileSizeInBytes;
            if (maximumFileSizeSetting != null && long.TryParse(maximumFileSizeSetting, out long megabyte))
            {
                maximumFileSizeInBytes = MegabyteToByte(megabyte);

                // Honour hard limit
                if (maximumFileSizeInBytes > DefaultMaxFileSizeInBytes)
                {
                    maximumFileSizeInBytes = DefaultMaxFileSizeInBytes;
                }
            }
            else
            {
                maximumFileSizeInBytes = DefaultMaxFileSizeInBytes;
            }

            return maximumFileSizeInBytes;
        }
        /// <summary>
        /// Unlike the maximum, the buffer has no ceiling, so any value that parses is used as
        /// given.
        /// </summary>
        private long GetFileSizeBufferInBytes()
        {
            string fileSizeBufferSettting = _configEditor.GetAppSetting(FileSizeBufferSettingName);

            return fileSizeBufferSettting != null && long.TryParse(fileSizeBufferSettting, out long fileSizeBuffer) ? fileSizeBuffer : DefaultFileSizeBufferInBytes;
        }

        private static  long MegabyteToByte(long mb) => mb * 1024 * 1024;

        /// <summary>
        /// Builds the service-side model for a task file. Audio becomes an AudioFile with id,
        /// owner, version and source; an Auxiliary file becomes a Link or an Attachment depending
        /// on its aux type. Any other type, or an Auxiliary file without AuxFileData, reaches the
        /// default branch and throws InvalidAuxiliaryType.
        /// </summary>
        private static File ConvertTaskFileToFile(TaskFile taskFile)
        {
            if (taskFile == null)
            {
                return null;
            }

            switch (taskFile.Type)
            {
                // Just map to AudioFile here as task files don't support system audios.
                case AuxiliaryType.Audio:
                    var fileData = new AudioFile();
                    fileData.Id = taskFile.Id;
                    fileData.OwnerId = taskFile.OwnerId;
                    fileData.Version = taskFile.Version;
                    fileData.SourceId = taskFile.SourceId;
                    return fileData;
                case AuxiliaryType.Auxiliary when taskFile.AuxFileData != null:

                    // A Link carries the file path as a property instead of file content.
                    if (taskFile.AuxFileData.Type == AuxiliaryType.Link)
                    {
                        var link = new Link();
                        link.Id = taskFile.Id;
                        link.OwnerId = taskFile.OwnerId;
                        link.Version = taskFile.Version;
                        link.Name = taskFile.AuxFileData.Name;
                        link.Description = taskFile.AuxFileData.Description;
                        link.Path = taskFile.FilePath;
                        link.Imported = taskFile.AuxFileData.Imported;
                        link.Printed = taskFile.AuxFileData.Printed;
                        link.SourceId = taskFile.SourceId;
                        link.Order = taskFile.Order;
                        link.AuxSubType = taskFile.AuxFileData.AuxSubType;
                        link.CreatedAt = taskFile.AuxFileData.CreatedAt;
                        link.ClientCreatedAt = taskFile.AuxFileData.ClientCreatedAt;

                        return link;
                    }
                    else
                    {
                        // An Attachment takes its Type from the aux data, so it keeps whatever aux
                        // type was stored.
                        var attach = new Attachment();
                        attach.Id = taskFile.Id;
                        attach.OwnerId = taskFile.OwnerId;
                        attach.Version = taskFile.Version;                      
                        attach.Type = taskFile.AuxFileData.Type;
                        attach.Name = taskFile.AuxFileData.Name;
                        attach.Description = taskFile.AuxFileData.Description;
                        attach.Printed = taskFile.AuxFileData.Printed;
                        attach.SourceId = taskFile.SourceId;
                        attach.Order = taskFile.Order;
                        attach.AuxSubType = taskFile.AuxFileData.AuxSubType;
                        attach.CreatedAt = taskFile.AuxFileData.CreatedAt;
                        attach.ClientCreatedAt = taskFile.AuxFileData.ClientCreatedAt;

                        return attach;
                    }
                default:
                    throw new ApiException(ErrorCode.InvalidAuxiliaryType);
            }

        }

        /// <summary>
        /// Maps an upload failure to a FileException with an ErrorCode and logs each case. The
        /// checks go from most to least specific: FaultException&lt;ServiceFault&gt; derives from
        /// FaultException, and FaultException and EndpointNotFoundException both derive from
        /// CommunicationException, so reordering would send them to the generic communication code.
        /// </summary>
        private FileException GenerateFileException(Exception ex, TaskFile file)
        {
            var fault = ex as FaultException<ServiceFault>;
            if (fault != null)
            {
                var errorCode = fault.GetErrorCode();
                _logger.Error(ex, $"An error occurred trying to {file.Action.ToString("G")} the taskFile {file.Id}");
                return new FileException(file, errorCode);
            }
            
            // A plain fault counts only when its reason text parses as an ErrorCode; otherwise it
            // falls through to the CommunicationException check.
            if (ex is FaultException faultEx && Enum.TryParse(faultEx.Reason.ToString(), out ErrorCode fileCode))
            {
                _logger.Error(ex, $"An error occurred trying to {file.Action.ToString("G")} the taskFile {file.Id}");
                return new FileException(file, fileCode);
            }

            if (ex is EndpointNotFoundException)
            {
                _logger.Warn(ex, $"Server not available whilst trying to {file.Action.ToString("G")} the taskFile {file.Id}");
                return new FileException(file, ErrorCode.ServiceNotFound);
            }

            if (ex is CommunicationException)
            {
                _logger.Error(ex, $"A communication error occurred whilst trying to {file.Action.ToString("G")} the taskFile {file.Id}");
                return new FileException(file, ErrorCode.CommunicationError);
            }

            // Timeouts share CommunicationError with channel failures but are logged as warnings.
            if (ex is TimeoutException)
            {
                _logger.Warn(ex, $"A timeout occurred whilst trying to {file.Action.ToString("G")} the taskFile {file.Id}");
                return new FileException(file, ErrorCode.CommunicationError);
            }

            // Local file access failures: permission problems map to FileOpenError, and other IO
            // errors map to FileReadError below.
            if (ex is UnauthorizedAccessException)
            {
                _logger.Error(ex, $"An error occurred trying to open the taskFile {file.Id}");
                return new FileException(file, ErrorCode.FileOpenError);
            }

            if (ex is IOException)
            {
                _logger.Error(ex, $"An error occurred trying to read from the taskFile {file.Id}");
                return new FileException(file, ErrorCode.FileReadError);
            }

            // The two API HTTP exception kinds are thrown here rather than returned, with
            // ToFileException building the FileException.
            if (ex is FilesApiHttpException apiHttpException)
            {
                _logger.Error(ex, $"An error occurred trying to upload file {file.Id} via API with response status {apiHttpException.ProblemDetails?.Status} and message {apiHttpException.ProblemDetails?.Title}");

                throw apiHttpException.ToFileException(file);                
            }

            if (ex is ServerFilesApiHttpException serverFilesApiHttpException)
            {
                _logger.Error(ex, $"An error occurred trying to upload file {file.Id} via API with response status {serverFilesApiHttpException.StatusCode}");
                throw serverFilesApiHttpException.ToFileException(file);
            }

            // Anything not matched above becomes UploadUnknown.
            _logger.Error(ex, $"An error occurred whilst trying to {file.Action.ToString("G")} the taskFile {file.Id}");
            return new FileException(file, ErrorCode.UploadUnknown);
        }
    }
}
