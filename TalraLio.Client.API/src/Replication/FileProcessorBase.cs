/*
 * Uploads task files to the REST files API and keeps the local task-file records in step with the
 * server. ValidateFiles checks a batch before anything is sent: duplicate ids, mixed task ids,
 * more than one audio file, missing aux data, missing paths and sizes against limits read from app
 * settings. UploadFile resolves the file's local path and wraps its stream through the attachment
 * reader factory, using site details fetched on first use. It then posts either a new file or a
 * new version and passes the server id and version to the subclass through OnFileUploadComplete.
 * Upload failures are turned into FileException with an ErrorCode by GenerateFileException.
 * ClearFileAction and RemoveFiles only stage repository changes in the caller's unit of work.
 */
namespace TalraLio.Client.API.Replication
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;
    using System.Threading.Tasks;
    using TalraLio.Client.API.Common.Logging;
    using TalraLio.Client.API.Common.Utility;
    using TalraLio.Client.API.Comms.Session;
    using TalraLio.Client.API.Configuration;
    using TalraLio.Client.API.Data.Entity;
    using TalraLio.Client.API.Data.Extensions;
    using TalraLio.Client.API.Data.Model;
    using TalraLio.Client.API.Data.Repositories;
    using TalraLio.Client.API.Extensions;
    using TalraLio.Client.API.Logging;
    using TalraLio.Client.API.Model;
    using TalraLio.Client.Common.Configuration;
    using TalraLio.Core;
    using TalraLio.Rest.Client.Common;
    using TalraLio.Rest.Client.Files;
    using TalraLio.Rest.Client.Files.Models;
    using TalraLio.Rest.Client.Org;
    using TalraLio.Rest.Client.Org.Models;
    using TalraLio.Services.Common.Faults;
    using TalraLio.Services.Common.Model;
    using Refit;
    using TalraLio.Client.API.Mapping;

    using AccessorIFileAccessor = TalraLio.Client.API.Common.Wrappers.IFileAccessor;
    using SiteData = TalraLio.Client.API.Model.SiteData;
    using Task = System.Threading.Tasks.Task;
    using TaskFile = TalraLio.Client.API.Data.Model.TaskFile;
    using AuxFileData = TalraLio.Client.API.Data.Model.AuxFileData;
    using ApiException = TalraLio.Client.API.ApiException;

    internal abstract class FileProcessorBase : IFileProcessor
    {
        /// <summary>
        /// 256 MiB, or 268,435,456 bytes. It is the limit used when the MaxFileUploadSizeMB setting
        /// is missing or unreadable, and also the ceiling for any configured value.
        /// </summary>
        public const long DefaultMaxFileSizeInBytes = 256L * 1024 * 1024;
        /// <summary>
        /// Extra bytes allowed above the size limit, overridable through FileSizeBufferInBytes;
        /// with both defaults a file passes at up to 268,435,656 bytes.
        /// </summary>
        public const long DefaultFileSizeBufferInBytes = 200;

        private const string MaxFileUploadSizeSettingName = "MaxFileUploadSizeMB";
        private const string FileSizeBufferSettingName = "FileSizeBufferInBytes";

        private readonly string _rootDirectory;
        private readonly ISessionInfo _sessionInfo;
        private readonly AccessorIFileAccessor _fileAccessor;
        private readonly IAttachmentReaderWriterFactory _readerFactory;
        private readonly IConfigEditor _configEditor;
        private readonly IApiClientFactory<ICompanyServiceV1> _companyServiceFactory;

        protected readonly IApiClientFactory<IFileServiceV1> ApiFileServiceFactory;
        protected readonly ILogger Logger;

        /// <summary>
        /// Site details for the session's company, loaded by the first UploadFile call and reused
        /// by later uploads on this instance; while loading keeps failing it stays null, so the
        /// next upload tries again.
        /// </summary>
        private SiteData _siteData;

        /// <summary>
        /// Called only after a successful upload, with the server's file id and version; the action
        /// is the one the file had when it was sent, Add or anything else treated as a new version.
        /// </summary>
        protected abstract void OnFileUploadComplete(TaskFile taskFile, FileAction action, Guid fileId, short version);

        protected FileProcessorBase(
            AccessorIFileAccessor fileAccessor,
            IPathHelper pathHelper,
            ILogger logger,
            IAttachmentReaderWriterFactory readerFactory,
            IConfigEditor configEditor,
            IApiClientFactory<IFileServiceV1> apiFileServiceFactory,
            IApiClientFactory<ICompanyServiceV1> companyServiceFactory,
            ISessionInfo sessionInfo)
        {
            // Every dependency except configEditor and pathHelper is null-checked; pathHelper is
            // used only here to fix the root directory that relative file paths are joined to.
            _fileAccessor = fileAccessor ?? throw new ArgumentNullException("fileAccessor");
            Logger = logger ?? throw new ArgumentNullException("logger");
            _readerFactory = readerFactory ?? throw new ArgumentNullException("readerFactory");
            ApiFileServiceFactory = apiFileServiceFactory ?? throw new ArgumentNullException("apiFileServiceFactory");
            _companyServiceFactory = companyServiceFactory ?? throw new ArgumentNullException("companyServiceFactory");
            _sessionInfo = sessionInfo ?? throw new ArgumentNullException(nameof(sessionInfo));

            _configEditor = configEditor;
            _rootDirectory = pathHelper.GetRootPath();
        }

        /// <summary>
        /// Changes are only registered with the unit of work. Nothing is saved here, so the caller
        /// must save.
        /// </summary>
        /// <summary>
        /// The REST file API needs no hub session: the files go the same way as
        /// IRestFileProcessor.Process sends them.
        /// </summary>
        public void Process(IEnumerable<TaskFile> taskFiles, Guid sessionId, int taskType, CancellationToken cancellationToken)
        {
            ((IRestFileProcessor)this).Process(taskFiles, taskType, cancellationToken);
        }

        /// <summary>
        /// Sets every file whose action is not None back to None and registers each change with the
        /// unit of work; files already at None are not touched, and nothing is saved here.
        /// </summary>
        public void ClearFileAction(IUnitOfWork unitOfWork, IEnumerable<TaskFile> files)
        {
            IRepository<TaskFile> fileRepository = unitOfWork.GetRepository<TaskFile>();

            foreach (TaskFile file in files.Where(f => f.Action != (int)FileAction.None))
            {
                file.Action = (int)FileAction.None;
                fileRepository.Update(file);
            }
        }

        /// <summary>
        /// Stages three steps per file: housekeeping for the local copy, deletion of its aux data
        /// when present, then deletion of the file row; the caller must save the unit of work.
        /// </summary>
        public void RemoveFiles(IUnitOfWork unitOfWork, IEnumerable<TaskFile> files)
        {
            IRepository<TaskFile> fileRepository = unitOfWork.GetRepository<TaskFile>();
            IRepository<AuxFileData> auxFileDataRepository = unitOfWork.GetRepository<AuxFileData>();
            IRepository<HousekeepingFile> houseKeepingRepo = unitOfWork.GetRepository<HousekeepingFile>();

            foreach (TaskFile file in files)
            {
                HouseKeepFileIfRequired(houseKeepingRepo, file);

                if (file.AuxFileData != null)
                {
                    auxFileDataRepository.Delete(file.AuxFileData);
                }

                fileRepository.Delete(file);
            }
        }

        /// <summary>
        /// Adds a HousekeepingFile with the deleted file's id and path, unless GetById already
        /// finds one with that id, the file is a reference aux file, or it has no local path; this
        /// keeps repeated removals from adding a second row.
        /// </summary>
        private static void HouseKeepFileIfRequired(IRepository<HousekeepingFile> houseKeepingRepo, TaskFile deletedFile)
        {
            if (houseKeepingRepo.GetById(deletedFile.Id) == null
                    && !deletedFile.IsReferenceAuxFile()
                    && !string.IsNullOrEmpty(deletedFile.FilePath))
            {
                houseKeepingRepo.Add(
                    new HousekeepingFile()
                    {
                        Id = deletedFile.Id,
                        FilePath = deletedFile.FilePath
                    });
            }
        }

        /// <summary>
        /// Sends one file's content: Add creates a new server file, any other action uploads a new
        /// version under the existing file.Id. Cancellation is logged and rethrown unchanged; every
        /// other failure, including a failed response, leaves through GenerateFileException.
        /// </summary>
        protected async Task UploadFile(TaskFile file, CancellationToken cancellationToken)
        {
            IApiResponse<FileUploadResponse> response = null;

            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                // CompanyId must have a value; if it does not, the resulting exception is caught
                // below and mapped like any other failure, to OtherFailure.
                _siteData ??= GetSite(_sessionInfo.UserInfo.CompanyId!.Value);

                var apiFileService = ApiFileServiceFactory.Create();
                var fileUploadRequest = ParseFileToRequest(file);

                Logger.Debug("Uploading file, request: {@Request}", fileUploadRequest.request);

                // Both streams are disposed before the response is examined; the reader stream is
                // told whether the file is audio.
                using (var stream = _fileAccessor.OpenRead(GetFilePath(file)))
                using (var fileContent = _readerFactory.CreateReaderStream(_siteData, stream, file.Type == TaskFileType.Audio))
                {
                    if (file.Action == (int)FileAction.Add)
                    {
                        response = await apiFileService.UploadFile(
                            fileUploadRequest.request,
                            new StreamPart(fileContent, fileUploadRequest.name),
                            cancellationToken);
                    }
                    else
                    {
                        response = await apiFileService.UploadFileVersion(
                            file.Id,
                            fileUploadRequest.request,
                            new StreamPart(fileContent, fileUploadRequest.name),
                            cancellationToken);
                    }
                }

                // A failed response's own Error is thrown, or failing that a FileException
                // carrying the status code and reason phrase; either one then passes through the
                // catch blocks below.
                if (!response.IsSuccessful)
                {
                    if (response.Error != null)
                    {
                        throw response.Error;
                    }

                    throw new FileException(
                        file,
                        ErrorCode.FileJobUploadFailure,
                        $"File upload failed, statusCode: {response.StatusCode}, reasonPhrase: {response.ReasonPhrase}");
                }

                // The server's version is cast to short to fit TaskFile.Version and the
                // OnFileUploadComplete signature.
                OnFileUploadComplete(file, (FileAction)file.Action, response.Content.Id, (short)response.Content.Version);
            }
            catch (OperationCanceledException ocEx)
            {
                Logger.Info(ocEx, $"File upload cancelled for file {file.Id}");
                throw;
            }
            catch (Exception exception)
            {
                throw GenerateFileException(exception, file);
            }
            finally
            {
                // response is still null if anything fails before the service call returns, so it
                // is only disposed when one was received.
                response?.Dispose();
            }
        }

        /// <summary>
        /// Returns null when there is no path. Audio paths are always joined to the root directory.
        /// Other paths first have leading separators trimmed: if the result is still rooted, as
        /// with C:\docs\a.txt on Windows, the original path is used as is; otherwise \docs\a.txt
        /// becomes root\docs\a.txt.
        /// </summary>
        private string GetFilePath(TaskFile file)
        {
            if(string.IsNullOrEmpty(file.FilePath))
            {
                return null;
            }

            if (file.Type == TaskFileType.Audio)
            {
                return Path.Combine(_rootDirectory, file.FilePath);
            }
            else
            {
                return Path.IsPathRooted(file.FilePath.TrimStart(Path.DirectorySeparatorChar))
                    ? file.FilePath
                    : Path.Combine(_rootDirectory, file.FilePath.TrimStart(Path.DirectorySeparatorChar));
            }
        }

        /// <summary>
        /// Throws ApiException at the first rule broken, in the order below, then checks file
        /// sizes. An empty list passes every check, because files.First() is only evaluated inside
        /// Any for an existing element.
        /// </summary>
        internal void ValidateFiles(List<TaskFile> files, int taskType)
        {
            // Any id appearing twice fails the batch, for example two entries with the same Guid
            // even if their actions differ.
            if (files.Any(file => files.Count(f => f.Id == file.Id) > 1))
            {
                throw new ApiException("More than one taskFile in the collection has the same id");
            }

            if (files.Any(file => file.TaskId != files.First().TaskId))
            {
                throw new ApiException("Each taskFile in the collection must have the same task id");
            }

            if (files.Count(file => file.Type == TaskFileType.Audio) > 1)
            {
                throw new ApiException("More than one audio file in collection");
            }

            // Auxiliary-typed files must carry AuxFileData; the size filter further down reads its
            // Type without a null check and relies on this rule.
            if (files.Any(file => file.Type == TaskFileType.Auxiliary && file.AuxFileData == null))
            {
                throw new ApiException(ErrorCode.AuxiliaryDataNullForAuxiliaryFiles, "Auxiliary Data should not be null for Auxiliary Files");
            }

            // Recording files are those with no aux data or whose aux type is none of
            // transcription, the two patient-identifier types and link; only these need a path,
            // and only when taskType is TaskType.Dss.
            var recordingFiles = files
                .Where(file => file.AuxFileData == null ||
                        (file.AuxFileData.Type != AuxFileDataType.Transcription
                            && file.AuxFileData.Type != AuxFileDataType.DatHealthPatientIdentifierRetained
                            && file.AuxFileData.Type != AuxFileDataType.DatHealthPatientIdentifierDeleted
                            && file.AuxFileData.Type != AuxFileDataType.Link))
                .ToList();

            if (recordingFiles.Any(file => string.IsNullOrWhiteSpace(file.FilePath)) && taskType == TaskType.Dss)
            {
                throw new ApiException(ErrorCode.FileJobNoFiles, "At least one of the files does not have a valid file path");
            }

            // A link's FilePath is sent as the link target and not read from disk, so links are
            // not size-checked. Neither are files that are neither audio nor auxiliary, nor removed
            // files, which are deleted on the server and not read (their local copy is gone).
            var sizeValidatedFiles = files.Where(file => file.Action != (int)FileAction.Delete && (file.Type == TaskFileType.Audio ||
                (file.Type == TaskFileType.Auxiliary && file.AuxFileData.Type != AuxFileDataType.Link)));

            ValidateFileSizes(sizeValidatedFiles);
        }

        private void ValidateFileSizes(IEnumerable<TaskFile> taskFiles)
        {
            // Limit is the maximum plus the buffer, e.g. MaxFileUploadSizeMB=100 with the default
            // buffer gives 104,857,600 + 200 = 104,857,800 bytes.
            var maximumAcceptedFileSize = GetMaximumAcceptedFileSize() + GetFileSizeBufferInBytes();

            foreach (TaskFile taskFile in taskFiles)
            {
                // A file with no path is skipped here rather than failed; whether a path is
                // required is decided in ValidateFiles.
                var taskFilePath = string.IsNullOrEmpty(taskFile.FilePath) ? string.Empty : GetFilePath(taskFile);

                if(string.IsNullOrEmpty(taskFilePath))
                {
                    continue;
                }

                var fileSize = _fileAccessor.FileSize(taskFilePath);

                if (fileSize <= maximumAcceptedFileSize)
                {
                    continue;
                }

                // Integer division truncates, so a 300,000,000-byte file is reported as 286 MB.
                var maximumFileSizeInMegaBytes = fileSize / 1024 / 1024;

                throw new FileException(
                    taskFile,
                    ErrorCode.FileJobUploadFailure,
                    $"Task file exceeded size limit. File size is: {maximumFileSizeInMegaBytes} MB. {Environment.NewLine}" +
                    $"Task ID: {taskFile.TaskId}. File path: {taskFile.FilePath}");
            }
        }

        /// <summary>
        /// Reads the setting as whole megabytes and converts it to bytes. A missing or non-numeric
        /// value gives the default, and larger values are capped at it, so 500 becomes 268,435,456
        /// bytes. Only the upper bound is enforced.
        /// </summary>
        private long GetMaximumAcceptedFileSize()
        {
            var maximumAcceptedFileSizeMegabytesSetting = _configEditor.GetAppSetting(MaxFileUploadSizeSettingName);

            long maximumAcceptedFileSize;

            if (maximumAcceptedFileSizeMegabytesSetting != null
                && long.TryParse(maximumAcceptedFileSizeMegabytesSetting, out var maximumAcceptedFileSizeMegabytes))
            {
                maximumAcceptedFileSize = MegabyteToByte(maximumAcceptedFileSizeMegabytes);

                if (maximumAcceptedFileSize > DefaultMaxFileSizeInBytes)
                {
                    maximumAcceptedFileSize = DefaultMaxFileSizeInBytes;
                }
            }
            else
            {
                maximumAcceptedFileSize = DefaultMaxFileSizeInBytes;
            }

            return maximumAcceptedFileSize;
        }

        /// <summary>
        /// Returns the parsed setting with no bounds applied, or 200 when it is missing or not a
        /// whole number.
        /// </summary>
        private long GetFileSizeBufferInBytes()
        {
            var fileSizeBufferInBytes = _configEditor.GetAppSetting(FileSizeBufferSettingName);

            if(fileSizeBufferInBytes != null && long.TryParse(fileSizeBufferInBytes, out var fileSizeBufferInBytesValue))
            {
                return fileSizeBufferInBytesValue;
            }

            return DefaultFileSizeBufferInBytes;
        }

        private static long MegabyteToByte(long mb) => (mb * 1024) * 1024;

        /// <summary>
        /// Logs the failure and picks an ErrorCode by exception type. Order matters:
        /// FaultException&lt;ServiceFault&gt;, FaultException and EndpointNotFoundException all
        /// derive from CommunicationException, so moving that branch up would give all of them
        /// FileJobConnectionFailure.
        /// </summary>
        private FileException GenerateFileException(Exception ex, TaskFile file)
        {
            // Refit errors are converted and thrown from inside this method, not returned, so the
            // caller's own throw is never reached for them.
            if (ex is Refit.ApiException apiException)
            {
                Logger.Error(
                    apiException,
                    $"An error occurred trying to upload file {file.Id} with response status code: {apiException.StatusCode} and message: {apiException.Message ?? apiException.ReasonPhrase}");

                throw apiException.ToFileException(file, ErrorCode.FileJobUploadFailure);
            }
            else if (ex is IOException)
            {
                Logger.Error(ex, $"An error occurred trying to read from the taskFile {file.Id}");
                return new FileException(file, ErrorCode.FileJobReadFailure);
            }
            else if (ex is FaultException<ServiceFault> faultException)
            {
                Logger.Error(ex, $"An error occurred trying to {file.Action:G} the taskFile {file.Id}");
                return new FileException(file, faultException.GetErrorCode());
            }
            else if (ex is FaultException communicationException && Enum.TryParse(communicationException.Reason.ToString(), out ErrorCode errorCode))
            {
                // Reached only when the fault's reason text parses as an ErrorCode; a
                // FaultException whose reason does not parse falls through to the
                // CommunicationException branch and is reported as FileJobConnectionFailure.
                Logger.Error(ex, $"An error occurred trying to {file.Action:G} the taskFile {file.Id}");
                return new FileException(file, errorCode);
            }
            else if (ex is EndpointNotFoundException)
            {
                Logger.Warn(ex, $"Server not available whilst trying to {file.Action:G} the taskFile {file.Id}");
                return new FileException(file, ErrorCode.DeviceServerNotRunning);
            }
            else if (ex is CommunicationException)
            {
                Logger.Error(ex, $"A communication error occurred whilst trying to {file.Action:G} the taskFile {file.Id}");
                return new FileException(file, ErrorCode.FileJobConnectionFailure);
            }
            else if (ex is TimeoutException)
            {
                Logger.Warn(ex, $"A timeout occurred whilst trying to {file.Action:G} the taskFile {file.Id}");
                return new FileException(file, ErrorCode.FileJobConnectionFailure);
            }
            else if (ex is UnauthorizedAccessException)
            {
                Logger.Error(ex, $"An error occurred trying to open the taskFile {file.Id}");
                return new FileException(file, ErrorCode.FileJobDeviceNotAuthorisedAccessToFile);
            }
            else
            {
                // Any exception not matched above becomes OtherFailure.
                Logger.Error(ex, $"An error occurred whilst trying to {file.Action:G} the taskFile {file.Id}");
                return new FileException(file, ErrorCode.OtherFailure);
            }
        }

        /// <summary>
        /// Audio is always sent as "voice.selmeria". Every other file takes its name from AuxFileData,
        /// so it must have aux data.
        /// </summary>
        private static (FileCreateRequest request, string name) ParseFileToRequest(TaskFile taskFile)
        {
            var request = new FileCreateRequest();
            string name;

            if (taskFile.IsAudioFile())
            {
                name = "voice.selmeria";
                request.Tag = FileTag.RecordingFile;
            }
            else if (taskFile.IsTranscriptionAuxFile())
            {
                name = taskFile.AuxFileData.Name;
                request.Tag = FileTag.TranscriptFile;
            }
            else
            {
                name = taskFile.AuxFileData.Name;
                // Healthcare aux files are tagged Dation; every other non-audio, non-transcription
                // file is tagged GeneralFile.
                request.Tag = taskFile.IsHealthcareAuxFile() ? FileTag.Dation : FileTag.GeneralFile;
            }

            return (request, name);
        }

        /// <summary>
        /// Blocks on the async GetSite call and passes ErrorGettingOrganisationDetails with the
        /// status line to VerifySuccess for a failed response; the mapped SiteData is what
        /// UploadFile gives the reader factory.
        /// </summary>
        private SiteData GetSite(Guid companyId)
        {
            var apiCompanyService = _companyServiceFactory.Create();
            using var response = apiCompanyService.GetSite(companyId).GetAwaiter().GetResult();

            response.VerifySuccess(
                Logger,
                () => (ErrorCode.ErrorGettingOrganisationDetails, $"Failed to retrieve site details. Status: {response.StatusCode}, Reason: {response.ReasonPhrase}"));

            return response.Content.Map<SiteResponse, SiteData>();
        }
    }
}
