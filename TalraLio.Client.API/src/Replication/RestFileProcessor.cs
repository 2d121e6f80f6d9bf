/*
 * Sends a task's files to the REST files API in parallel and updates local records afterwards.
 * Process validates the batch, then handles several files at once, four by default: deletes go to
 * DeleteFile, links to UploadLink and everything else to the base UploadFile. Errors are collected
 * per file, no new files start once ten have been collected, and after all errors are logged the
 * first one is rethrown. After a successful add, OnFileUploadComplete re-keys the local TaskFile
 * and its aux data to the server id in a unit of work of its own and saves.
 */
namespace TalraLio.Client.API.Replication
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using TalraLio.Client.API.Common.Utility;
    using TalraLio.Client.API.Comms.Session;
    using TalraLio.Client.API.Data.Entity;
    using TalraLio.Client.API.Data.Model;
    using TalraLio.Client.API.Extensions;
    using TalraLio.Client.API.Logging;
    using TalraLio.Client.Common.Configuration;
    using TalraLio.Core;
    using TalraLio.Rest.Client.Common;
    using TalraLio.Rest.Client.Files;
    using TalraLio.Rest.Client.Files.Models;
    using TalraLio.Rest.Client.Org;
    using TalraLio.Services.Common.Model;
    using Refit;
    using AccessorIFileAccessor = TalraLio.Client.API.Common.Wrappers.IFileAccessor;
    using Task = System.Threading.Tasks.Task;
    using TaskFile = TalraLio.Client.API.Data.Model.TaskFile;
    using AuxFileData = TalraLio.Client.API.Data.Model.AuxFileData;

    internal class RestFileProcessor : FileProcessorBase, IRestFileProcessor
    {
        /// <summary>
        /// Upper bound on files handled at once; the public constructor fixes it at 4, while the
        /// internal constructor lets the caller choose.
        /// </summary>
        private readonly int _maxDegreeOfParallelism;
        private readonly IUnitOfWorkProvider _unitOfWorkFactory;

        /// <summary>
        /// Once this many errors are queued, each iteration that starts afterwards calls Stop and
        /// returns, so no new files begin while uploads already running finish.
        /// </summary>
        private const int FailureThreshold = 10;

        public RestFileProcessor(
            AccessorIFileAccessor fileAccessor,
            IPathHelper pathHelper,
            ILogger logger,
            IAttachmentReaderWriterFactory readerFactory,
            IConfigEditor configEditor,
            IApiClientFactory<IFileServiceV1> apiFileServiceFactory,
            IApiClientFactory<ICompanyServiceV1> companyServiceFactory,
            ISessionInfo sessionInfo,
            IUnitOfWorkProvider unitOfWorkFactory)
            : this(
                  fileAccessor,
                  pathHelper,
                  logger,
                  readerFactory,
                  configEditor,
                  apiFileServiceFactory,
                  companyServiceFactory,
                  sessionInfo,
                  unitOfWorkFactory,
                  4)
        {
        }

        internal RestFileProcessor(
          AccessorIFileAccessor fileAccessor,
          IPathHelper pathHelper,
          ILogger logger,
          IAttachmentReaderWriterFactory readerFactory,
          IConfigEditor configEditor,
          IApiClientFactory<IFileServiceV1> apiFileServiceFactory,
          IApiClientFactory<ICompanyServiceV1> companyServiceFactory,
          ISessionInfo sessionInfo,
          IUnitOfWorkProvider unitOfWorkFactory,
          int degreesOfParallelism)
          : base(
                fileAccessor,
                pathHelper,
                logger,
                readerFactory,
                configEditor,
                apiFileServiceFactory,
                companyServiceFactory,
                sessionInfo)
        {
            _maxDegreeOfParallelism = degreesOfParallelism;
            _unitOfWorkFactory = unitOfWorkFactory;
        }

        public void Process(IEnumerable<TaskFile> taskFiles, int taskType, CancellationToken cancellationToken)
        {
            var files = taskFiles.ToList();
            // Validation runs on the materialised list before any request, so an invalid batch
            // throws without contacting the server.
            ValidateFiles(files, taskType);

            var exceptions = new ConcurrentQueue<Exception>();

            try
            {
                // Cancelling the token stops new iterations and makes ForEach throw
                // OperationCanceledException, handled below.
                Parallel.ForEach(taskFiles, new ParallelOptions
                {
                    CancellationToken = cancellationToken,
                    MaxDegreeOfParallelism = _maxDegreeOfParallelism
                }, (taskFile, state) =>
                {
                    try
                    {
                        // This check takes no lock, so a few more than ten errors can be queued
                        // while parallel uploads are still in flight.
                        if (exceptions.Count >= FailureThreshold)
                        {
                            state.Stop();
                            return;
                        }

                        // A removed file or link is deleted on the files API, as FileProcessor deletes it
                        // through the file service, not uploaded.
                        var task = taskFile.Action == (int)FileAction.Delete
                            ? DeleteFile(taskFile, cancellationToken)
                            : taskFile.AuxFileData?.Type == AuxFileDataType.Link
                            ? UploadLink(taskFile, cancellationToken)
                            : UploadFile(taskFile, cancellationToken);

                        // Blocks the worker until the async call ends; a faulted task surfaces as
                        // AggregateException, and only its first inner exception is queued.
                        task.Wait(cancellationToken);
                    }
                    catch (OperationCanceledException)
                    {
                        // this is for cancellation of the upload job and should be caught and handled outside the loop
                    }
                    catch (AggregateException processingException)
                    {
                        exceptions.Enqueue(processingException.InnerException);
                    }
                });
            }
            catch (OperationCanceledException oce) when (exceptions.Count == 0)
            {
                // Reached only when cancellation ends the loop and no file errors were queued; if
                // errors were queued, the filter does not match and the cancellation exception
                // still leaves Process, just without this log entry.
                Logger.Info(oce, "File upload processing cancelled.");

                throw; // propagate in-order to cancel job at an outer level.
            }

            if (exceptions.IsEmpty)
            {
                return;
            }

            // Every collected error is logged together, but the caller receives only the first one
            // that was queued.
            var collectedException = new AggregateException(exceptions);

            Logger.Error(collectedException, "One or more errors occured during file upload processing.");

            throw exceptions.First(); // just throw the first exception so that it can be logged and handled on the outside.
        }

        /// <summary>
        /// Creates the link on Add and otherwise updates it under file.Id, sending the file's
        /// FilePath as the link target. Its errors are thrown directly rather than through
        /// GenerateFileException.
        /// </summary>
        private async Task UploadLink(TaskFile file, CancellationToken cancellationToken)
        {
            var apiFileService = ApiFileServiceFactory.Create();
            IApiResponse<Link> response;

            if (file.Action == (int)FileAction.Add)
            {
                response = await apiFileService.CreateLink(
                    new LinkCreateRequest { Name = file.AuxFileData.Name, Path = file.FilePath },
                    cancellationToken);
            }
            else
            {
                response = await apiFileService.UpdateLink(
                    file.Id,
                    new LinkUpdateRequest { Name = file.AuxFileData.Name, Path = file.FilePath },
                    cancellationToken);
            }

            using (response)
            {
                if (!response.IsSuccessful)
                {
                    // With no Error, the status and reason are reported under
                    // FileJobLinkFileUploadFailure; a non-Refit Error is rethrown as it is; a
                    // Refit error is logged and converted.
                    if (response.Error == null)
                    {
                        throw new FileException(
                            file,
                            ErrorCode.FileJobLinkFileUploadFailure,
                            $"Link file upload failed, statusCode: {response.StatusCode}, reasonPhrase: {response.ReasonPhrase}");
                    }

                    var apiException = response.Error as Refit.ApiException ?? throw response.Error;

                    Logger.Error(
                        apiException,
                        "An error occurred trying to upload link {FileId} with response status code: {StatusCode} and message: {Message}",
                        file.Id,
                        apiException.StatusCode,
                        apiException.Message ?? apiException.ReasonPhrase);

                    throw apiException.ToFileException(file, ErrorCode.FileJobLinkFileUploadFailure);
                }

                // The link response carries no version, so the file's local version is passed back
                // unchanged.
                OnFileUploadComplete(file, (FileAction)file.Action, response.Content.Id, file.Version);
            }
        }

        /// <summary>
        /// Removes a link with DeleteLink and any other file with DeleteFile, both by local id;
        /// OnFileUploadComplete is not called for deletes.
        /// </summary>
        private async Task DeleteFile(TaskFile file, CancellationToken cancellationToken)
        {
            var apiFileService = ApiFileServiceFactory.Create();
            using var response = file.AuxFileData?.Type == AuxFileDataType.Link
                ? await apiFileService.DeleteLink(file.Id, cancellationToken)
                : await apiFileService.DeleteFile(file.Id, cancellationToken);

            if (!response.IsSuccessful)
            {
                var apiException = response.Error as Refit.ApiException ?? throw response.Error;
                throw apiException.ToFileException(file);
            }
        }

        /// <summary>
        /// Avoids locking the rest of the db tables while a big file is being uploaded
        /// </summary>
        /// <param name="taskFile"></param>
        /// <param name="action"></param>
        /// <param name="fileId"></param>
        protected override void OnFileUploadComplete(
            TaskFile taskFile,
            FileAction action,
            System.Guid fileId,
            short version)
        {
            // The version is set for every action, even when nothing is saved, so the in-memory
            // entity carries the server's version.
            taskFile.Version = version;

            // Updates keep their id, so only an add needs its local row replaced.
            if (action != FileAction.Add)
            {
                return;
            }

            // Each completed add saves through its own unit of work, so parallel uploads each open
            // their own.
            using (var unitOfWork = _unitOfWorkFactory.GetUnitOfWork(true, false))
            {
                var fileRepository = unitOfWork.GetRepository<TaskFile>();
                var auxFileDataRepository = unitOfWork.GetRepository<AuxFileData>();

                if (taskFile.AuxFileData != null)
                {
                    auxFileDataRepository.Delete(taskFile.AuxFileData);
                }

                // The server id becomes the new key, so the row is deleted under the old id and
                // added again under the new one in a single save; the aux data takes the same id.
                fileRepository.Delete(taskFile);

                taskFile.Id = fileId;
                // The Task navigation and the aux data's back-reference are cleared before the
                // entity is added again; only the ids and these references change.
                taskFile.Task = null;

                if (taskFile.AuxFileData != null)
                {
                    taskFile.AuxFileData.Id = fileId;
                    taskFile.AuxFileData.TaskFile = null;
                }

                fileRepository.Add(taskFile);
                unitOfWork.Save();
            }
        }
    }
}
