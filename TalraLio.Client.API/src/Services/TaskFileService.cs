/*
 * Exposes task file operations by handing them to a task file worker and a file path manager, and
 * the constructor rejects a null for any of its three dependencies. Version increments go straight
 * through to the worker. Path generation turns any failure from the path manager into the
 * exception built by ToApiException, using a fixed message and the injected logger.
 */
using System;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers;
using TalraLio.Client.API.Services.Workers.Interfaces;
using ILogger = TalraLio.Client.API.Logging.ILogger;
using TalraLio.Client.API.Extensions;

namespace TalraLio.Client.API.Services
{
    internal class TaskFileService : ITaskFileService
    {
        private readonly ITaskFileWorker _taskFileWorker;
        private readonly IFileWorkerPathManager _fileWorkerPathManager;
        private readonly ILogger _logger;
        public TaskFileService(ITaskFileWorker taskFileWorker, IFileWorkerPathManager fileWorkerPathManager, ILogger logger)
        {
            _taskFileWorker = taskFileWorker ?? throw new ArgumentNullException(nameof(taskFileWorker));
            _fileWorkerPathManager = fileWorkerPathManager ?? throw new ArgumentNullException(nameof(fileWorkerPathManager));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Nothing is caught here, so any exception from the worker reaches the caller unchanged.
        /// </summary>
        public void IncreaseVersionAndMarkForUpdate(Guid taskFileId)
            => _taskFileWorker.IncreaseVersionAndMarkForUpdate(taskFileId);

        public string GenerateFilePath(string userName, Guid fileId, short version)
        {
            try
            {
                return _fileWorkerPathManager.GetFilepath(userName, fileId, version);
            }
            catch (Exception ex)
            {
                throw ex.ToApiException("Failed to generate file path.", _logger);
            }
        }
    }
}
