/*
 * Prepares an audio recording for a task and hands it to a callback. If the task is not new and
 * its audio file has no path or is missing on disk, the file is first downloaded on a background
 * scheduler while the session is in a call. The recording is then created on the application
 * dispatcher. Otherwise the recording is created synchronously on the calling thread. Download
 * failures are logged and reported through the error dispatcher instead of being thrown to the
 * caller.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Model;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Constants;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Models;
using TalraLio.Core;
using IServiceProvider = TalraLio.Client.API.IServiceProvider;
using SessionState = TalraLio.Client.API.Comms.Session.States.State;
using Task = System.Threading.Tasks.Task;
using ViewModes = TalraLio.Client.Models.TaskViewMode;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    public class TaskRecordingProvider : ITaskRecordingProvider
    {
        private readonly ISession _session;
        private readonly TaskScheduler _taskScheduler;
        private readonly IRecorder _recorder;
        private readonly IDownloadManager _downloadManager;
        private readonly IErrorDispatcher _errorDispatcher;
        private readonly IApplicationDispatcherWrapper _dispatcher;
        private readonly IFileAccessor _fileAccessor;
        private readonly ILoggerService _loggerService;

        public TaskRecordingProvider(
            ISession session,
            Lazy<TaskScheduler> taskSchedulerFactory,
            IApplicationDispatcherWrapper dispatcher,
            IRecorder recorder,
            IErrorDispatcher errorDispatcher,
            IDownloadManager downloadManager,
            IFileAccessor fileAccessor)
        {
            _session = session;
            _taskScheduler = taskSchedulerFactory.Value;
            _dispatcher = dispatcher;
            _recorder = recorder;
            _errorDispatcher = errorDispatcher;
            _downloadManager = downloadManager;
            _fileAccessor = fileAccessor;
            // The logger is taken from the session's services once, at construction.
            _loggerService = _session.GetService<ILoggerService>();
        }

        public void Initialise(ITaskViewModel task, Action<IRecording> onInitialised, IProgress<int> downloadProgress, CancellationToken cancellationToken)
        {
            // SingleOrDefault yields null when there is no audio file and throws when there is
            // more than one.
            TaskFile taskFile = task.Files.SingleOrDefault(f => f.Type == TaskFileType.Audio);

            // New tasks never download. Existing tasks download when the audio file entry is
            // absent, has no path, or points to a missing file.
            if (IsDownloadRequired(taskFile, task.IsNew))
            {
                // This check runs synchronously, so a missing call throws ClientException to the
                // caller before any progress is reported.
                if (_session.SessionInfo.State != SessionState.InCall)
                {
                    throw new ClientException(ErrorCode.SessionNotInCall);
                }

                downloadProgress.Report(0);

                // The token is also given to the Task, so a cancellation before the body starts
                // keeps the download from running.
                Task downloadTask = new Task(() =>
                        {
                            try
                            {
                                DownloadFile(taskFile, downloadProgress, cancellationToken);

                                // The recording is created on the application dispatcher after the
                                // download. Exceptions raised there are not caught by the handlers
                                // below.
                                _dispatcher.BeginInvoke(() => InitialiseRecording(task, onInitialised, cancellationToken));
                            }
                            catch (ApiException ex)
                            {
                                _loggerService.Error(ex);
                                // API failures are reported with a null task model.
                                _errorDispatcher.DispatchTaskError(null, ex.ErrorCode, TaskAction.Initialise);
                            }
                            catch (ClientException ex)
                            {
                                // A locked task file is neither logged nor reported, and no other
                                // error is raised for it.
                                if (ex.ErrorCode != ErrorCode.TaskFileLocked)
                                {
                                    _loggerService.Error(ex);
                                    _errorDispatcher.DispatchTaskError(null, ex.ErrorCode, TaskAction.Initialise);
                                }
                            }
                            catch (Exception ex)
                            {
                                _loggerService.Error(ex);
                                _errorDispatcher.DispatchTaskError(task.TaskModel, ErrorCode.ErrorInitialisingRecording, TaskAction.Initialise);
                            }
                        },
                        cancellationToken);

                // The task runs on the injected scheduler, which is resolved from the Lazy in the
                // constructor.
                downloadTask.Start(_taskScheduler);
            }
            else
            {
                InitialiseRecording(task, onInitialised, cancellationToken);
            }
        }

        private void DownloadFile(TaskFile taskFile, IProgress<int> progress, CancellationToken cancellationToken)
        {
            try
            {
                // This blocks the scheduler thread until the download completes, then stores the
                // returned path on the task file.
                taskFile.FilePath = _downloadManager.DownloadFileAsync(taskFile, progress, cancellationToken).Result;
            }
            catch (AggregateException ae)
            {
                // The first inner exception is rethrown so that the typed catches in Initialise
                // can match it. An AggregateException with no inner exceptions is swallowed, and
                // FilePath is left unchanged.
                if (ae.InnerExceptions.Count > 0)
                {
                    throw ae.InnerExceptions[0];
                }
            }
        }

        private static string GetFilePath(TaskFile taskFile)
        {
            return taskFile?.FilePath;
        }

        private bool IsDownloadRequired(TaskFile taskFile, bool newTask)
        {
            if (newTask)
            {
                return false;
            }

            string taskFilePath = GetFilePath(taskFile);

            // For example, a non-new task whose path is "a.wav" needs a download only if the file
            // accessor reports that "a.wav" does not exist.
            return taskFilePath == null || !_fileAccessor.Exists(taskFilePath);
        }

        private void InitialiseRecording(ITaskViewModel task, Action<IRecording> onInitialised, CancellationToken cancellationToken)
        {
            Guid sessionUserId = _session.UserId;
            // The recording is locked unless the view mode includes the Edit flag and the session
            // user is the author. Edit mode by a different user, or any non-edit mode, gives true.
            bool lockTask = (task.ViewMode & ViewModes.Edit) != ViewModes.Edit ||
                            sessionUserId != task.Author;

            IRecording recording = null;
            try
            {
                // A cancelled request creates nothing and never invokes the callback.
                if (!cancellationToken.IsCancellationRequested)
                {
                    // The audio file is looked up again here so that a path set by DownloadFile is
                    // read.
                    TaskFile taskFile = task.Files.SingleOrDefault(f => f.Type == TaskFileType.Audio);
                    recording = _recorder.Create(GetFilePath(taskFile), task.IsNew, lockTask);
                    if (recording != null)
                        recording.SetPosition(task.Position);
                    // The callback is invoked even when Create returns null, in which case it
                    // receives null and no position is set.
                    onInitialised(recording);
                }
            }
            catch (Exception)
            {
                // A recording created before the failure, including a failure inside the callback,
                // is disposed before the exception propagates.
                recording?.Dispose();
                throw;
            }
        }
    }
}
