/*
 * Exports a task's dictation audio to a file the user chooses, started either by calling Export or
 * by an ExportTaskEvent, which the constructor subscribes to with the user-interface thread
 * option. Export refreshes the task when online, checks whether the audio is on disk, and asks for
 * a destination with a save dialog. It then disables most client features, downloads the file if
 * it is missing, and exports it through an exporter chosen from the destination name. Exports that
 * would remove security first need user confirmation. Progress, confirmations and feature changes
 * are sent as events, and errors are logged and dispatched rather than rethrown.
 */
namespace TalraLio.Client.Module.Recorder.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using API;
    using API.Comms.Session.States;
    using API.Common.Wrappers;
    using API.Model;
    using API.Services.Interfaces;
    using TalraLio.Core;
    using Recorder;
    using Common.Infrastructure;
    using Common.Infrastructure.Events;
    using Common.Infrastructure.Helpers;
    using Common.Infrastructure.Interaction.Helpers;
    using Common.Infrastructure.Interaction.Models;
    using Common.Infrastructure.Interfaces;
    using Common.Infrastructure.Threading;
    using Exporters;
    using Infrastructure.Dialogs;
    using Infrastructure.Events;
    using Microsoft.Practices.Prism.PubSubEvents;
    using Resources = Recorder.Properties.Resources;
    using Task = API.Model.Task;

    public class ExportManager : IExportManager
    {
        private const int MinProgressTime = 1000;
        private const int MaxDefaultFileNameLength = 50;
        private const string SelmeriaFileExtension = "selmeria";
        private const string WavFileExtension = "wav";

        private readonly ISession _session;
        private readonly ISaveFileDialogFactory _saveFileDialogFactory;
        private readonly IErrorDispatcher _errorDispatcher;
        private readonly IAudioExporterFactory _audioExporterFactory;
        private readonly IEventAggregator _eventAggregator;
        private readonly ILoggerService _loggerService;
        private readonly IFileAccessor _fileAccessor;
        private readonly ITaskPropertiesFormatHelper _taskPropertiesFormatHelper;
        private readonly ITaskService _taskService;
        /// <summary>
        /// Passed to the save dialog as its allowed file types.
        /// </summary>
        private readonly ICollection<string> _supportedAudioFiles = new List<string> { SelmeriaFileExtension, WavFileExtension };
        private readonly IDownloadManager _downloadManager;
        private readonly ICancellationTokenProvider _cancellationTokenProvider;
        private readonly IProgressDialogService _progressDialogService;
        /// <summary>
        /// Progress&lt;int&gt; captures the synchronization context current when the constructor
        /// runs, so download progress callbacks are posted there rather than run on the downloading
        /// thread.
        /// </summary>
        private readonly IProgress<int> _downloadProgressReport;
        private readonly IStopwatchWrapper _stopwatchWrapper;
        /// <summary>
        /// Replaced with a new token on each download; its Token is passed to the download manager.
        /// </summary>
        private ICancellationToken _cancellationTokenSource;

        public ExportManager(
            ISaveFileDialogFactory saveFileDialogFactory,
            IEventAggregator eventAggregator,
            IThreadOptionProvider threadOptionProvider,
            ITaskPropertiesFormatHelper taskPropertiesFormatHelper,
            ISession session,
            IFileAccessor fileAccessor,
            IDownloadManager downloadManager,
            ICancellationTokenProvider cancellationTokenProvider,
            IErrorDispatcher errorDispatcher,
            IAudioExporterFactory audioExporterFactory,
            IProgressDialogService progressDialogService,
            IStopwatchWrapper stopwatchWrapper)
        {
            _saveFileDialogFactory = saveFileDialogFactory;
            _fileAccessor = fileAccessor;
            _errorDispatcher = errorDispatcher;
            _taskPropertiesFormatHelper = taskPropertiesFormatHelper;
            _session = session;
            _downloadManager = downloadManager;
            _cancellationTokenProvider = cancellationTokenProvider;
            _audioExporterFactory = audioExporterFactory;
            _progressDialogService = progressDialogService;
            _stopwatchWrapper = stopwatchWrapper;
            _downloadProgressReport = new Progress<int>(OnDownloadProgressUpdate);

            _taskService = session.GetService<ITaskService>();
            _loggerService = session.GetService<ILoggerService>();

            _eventAggregator = eventAggregator;

            _eventAggregator.GetEvent<ExportTaskEvent>().Subscribe(OnExport, threadOptionProvider.UserInterface);
        }

        /// <summary>
        /// This async void handler sets Completed in finally, whether Export succeeds or fails. On
        /// the security-confirmation path, Export returns as soon as the confirmation is published,
        /// so Completed is set before the user answers.
        /// </summary>
        private async void OnExport(ExportTaskEventArgs payload)
        {
            if (payload != null)
            {
                try
                {
                    await Export(payload.Task);
                }
                finally
                {
                    payload.Completed = true;
                }
            }
        }

        public async System.Threading.Tasks.Task Export(Task task)
        {
            try
            {
                // When online, the task is reloaded by Id so its file list is current; when
                // offline, the passed task is used unchanged.
                task = GetTask(task);

                var audioTaskFile = task.Files.FirstOrDefault(p => p.Type == TaskFileType.Dictation);

                // Checked before the save dialog, so an offline task with no dictation file or no
                // local audio fails with ClientException before the user is asked for a
                // destination.
                var @exists = CheckAudioFileExists(audioTaskFile);

                string exportFileName;
                // Cancelling the dialog ends the export without touching features or progress.
                if (ShowSaveFileDialog(task, out exportFileName))
                {
                    // Subtracts Task from All, so everything except the Task feature is disabled
                    // during download and export; the catch blocks below, the export's finally
                    // block and the declined-confirmation callback publish None to lift this.
                    DisableClientFeatures((DisableFeatureFlags)(DisableFeatureFlags.All - DisableFeatureFlags.Task));
                    if (!@exists)
                    {
                        // On return, FilePath points at the downloaded file, which the export
                        // below reads.
                        await DownloadAudioFile(audioTaskFile);
                    }

                    await ExportAudioFile(task, exportFileName, audioTaskFile);
                }
            }
            catch (ArgumentNullException ex)
            {
                // Occurs when either task or audioTaskFile variables are null, which should never happen.
                HandleExportException(task, ex, ErrorCode.M_UnableToExport);
                // Hiding progress and re-enabling features here also covers failures that happen
                // after both were set, such as during the download.
                HideProgressDialog();
                DisableClientFeatures(DisableFeatureFlags.None);
            }
            catch (ClientException ex)
            {
                // Occurs when the audioTaskFile doesn't exist and the session is offline.
                // Or, when the downloaded file is still not there to be exported.
                // Or, when the Client is unable to download the file.
                HandleExportException(task, ex, ex.ErrorCode);
                HideProgressDialog();
                DisableClientFeatures(DisableFeatureFlags.None);
            }
            catch (Exception ex)
            {
                _loggerService.Error(ex);
                _errorDispatcher.DispatchTaskError(TaskAction.Export, null);
                HideProgressDialog();
                DisableClientFeatures(DisableFeatureFlags.None);
            }
        }

        /// <summary>
        /// Dispatches an error tied to the task with a specific error code, unlike the generic
        /// catch branches, which report only the Export action.
        /// </summary>
        private void HandleExportException(Task task, Exception exception, ErrorCode errorCode)
        {
            _loggerService.Error(exception);
            _errorDispatcher.DispatchTaskError(task, errorCode, TaskAction.Export, null, null);
        }

        private void DisableClientFeatures(DisableFeatureFlags features)
        {
            _eventAggregator.GetEvent<DisableClientFeatureEvent>().Publish(
                new DisableClientFeatureEventArgs
                {
                    Features = features,
                });
        }

        /// <summary>
        /// The exporter is chosen from the destination name, and the real export is wrapped in
        /// onConfirmed so it can run either immediately or from the confirmation callback; when
        /// confirmation is needed, this method returns without awaiting the export.
        /// </summary>
        private async System.Threading.Tasks.Task ExportAudioFile(Task task, string exportFileName, TaskFile audioTaskFile)
        {
            var exporter = _audioExporterFactory.Create(exportFileName);
            Func<object, System.Threading.Tasks.Task> onConfirmed = a => ExportAudioFile(task, exporter, audioTaskFile.FilePath, exportFileName);

            if (exporter.WillRemoveSecurity(audioTaskFile.FilePath))
            {
                ConfirmSecurityRemoval(onConfirmed);
            }
            else
            {
                await onConfirmed(null);
            }
        }

        private async System.Threading.Tasks.Task ExportAudioFile(Task task, IAudioExporter exporter, string source, string destination)
        {
            // Opens the progress dialog before the background work starts; the finally block below
            // closes it.
            ShowProgressDialog(Resources.ExportingFile, -1);

            // Reset happens outside the background task, while Start and Stop surround Export
            // inside it, so ElapsedMilliseconds covers only the export call.
            _stopwatchWrapper.Reset();

            try
            {
                await System.Threading.Tasks.Task.Run(() =>
                {
                    _stopwatchWrapper.Start();
                    exporter.Export(source, destination);
                    _stopwatchWrapper.Stop();

                    // Keep the progress bar visible for at least one second.
                    long remainingTime = MinProgressTime - _stopwatchWrapper.ElapsedMilliseconds;
                    // Example: an export taking 300 ms leaves 700 ms, so progress is shown as full
                    // and the thread waits 700 ms; one taking 1500 ms gives -500 and no wait.
                    if (remainingTime > 0)
                    {
                        _eventAggregator.GetEvent<ProgressEvent>().Publish(new ProgressEventArgs
                        {
                            ActionText = Resources.ExportingFile,
                            Progress = 100,
                            ProgressMaximum = 100,
                        });
                        // Blocks the thread-pool thread running this lambda, not the caller, which
                        // is awaiting the Task.Run.
                        System.Threading.Tasks.Task.Delay((int)remainingTime).Wait();
                    }
                });
            }
            catch (ApiException ex)
            {
                // ApiException and ClientException carry their own error codes, which are passed
                // through unchanged.
                HandleExportException(task, ex, ex.ErrorCode);
            }
            catch (ClientException ex)
            {
                HandleExportException(task, ex, ex.ErrorCode);
            }
            catch (UnauthorizedAccessException ex)
            {
                HandleExportException(task, ex, ErrorCode.M_NoPermissionForExport);
            }
            catch (DirectoryNotFoundException ex)
            {
                // This could happen where a network share is used and the remote host is not available
                HandleExportException(task, ex, ErrorCode.M_FileOperationPathNotFound);
            }
            catch (Exception ex)
            {
                // Any other failure is logged and reported without the task or a specific code.
                _loggerService.Error(ex);
                _errorDispatcher.DispatchTaskError(TaskAction.Export, null);
            }
            finally
            {
                // Runs on success and after every caught failure, closing progress and re-enabling
                // all features.
                HideProgressDialog();
                DisableClientFeatures(DisableFeatureFlags.None);
            }
        }

        private void ShowProgressDialog(string actionText, int progressMaximum)
        {
            _progressDialogService.ShowDialog(Resources.Export);
            _eventAggregator.GetEvent<ProgressEvent>().Publish(
                new ProgressEventArgs
                {
                    ActionText = actionText,
                    Progress = 0,
                    ProgressMaximum = progressMaximum
                });
        }

        private void HideProgressDialog()
        {
            // A Finished event closes the progress dialog; it is also published when no dialog was
            // opened, as with early failures in Export.
            _eventAggregator.GetEvent<ProgressEvent>().Publish(new ProgressEventArgs { Finished = true });
        }

        private Task GetTask(Task task)
        {
            if (_session.SessionInfo.State == State.Online)
            {
                return _taskService.Retrieve(task.Id);
            }

            return task;
        }

        private bool ShowSaveFileDialog(Task task, out string fileName)
        {
            fileName = null;
            var fileDialog = CreateDialog(task);
            var result = fileDialog.ShowDialog();
            // Only an explicit true counts; null and false both leave fileName null and return
            // false.
            if (result.HasValue && result.GetValueOrDefault())
            {
                fileName = fileDialog.FileName;
                return true;
            }

            return false;
        }

        private bool CheckAudioFileExists(TaskFile audioTaskFile)
        {
            // No dictation file while offline throws ClientException(M_General), and no dictation
            // file while online throws ArgumentNullException. A missing local file is fatal only
            // offline; online, false is returned so Export downloads it.
            if (audioTaskFile == null && _session.SessionInfo.State != State.Online)
            {
                throw new ClientException(ErrorCode.M_General);
            }
            if (audioTaskFile == null)
            {
                throw new ArgumentNullException(nameof(audioTaskFile));
            }
            var exists = _fileAccessor.Exists(audioTaskFile.FilePath);
            if (!exists && _session.SessionInfo.State != State.Online)
            {
                throw new ClientException(ErrorCode.M_General);
            }
            return exists;
        }

        private async System.Threading.Tasks.Task DownloadAudioFile(TaskFile audioTaskFile)
        {
            // The session can go offline between CheckAudioFileExists and this call, which is why
            // the state is checked again here.
            if (_session.SessionInfo.State == State.Online)
            {
                ShowProgressDialog(Resources.DownloadingFile, 100);
                try
                {
                    _cancellationTokenSource = _cancellationTokenProvider.CreateToken();
                    // ConfigureAwait(false) lets the rest of this method, including the finally
                    // block, continue on a thread-pool thread; the replaced FilePath is what the
                    // export reads next.
                    audioTaskFile.FilePath = await _downloadManager.DownloadFileAsync(audioTaskFile, _downloadProgressReport, _cancellationTokenSource.Token).ConfigureAwait(false);
                }
                finally
                {
                    // Closes the download progress even if the download throws; the export step
                    // opens its own dialog afterwards.
                    HideProgressDialog();
                }
            }
            else
            {
                throw new ClientException(ErrorCode.M_General);
            }
        }

        /// <summary>
        /// Reports download progress on a 0 to 100 scale, matching the maximum set when the
        /// download dialog opened.
        /// </summary>
        private void OnDownloadProgressUpdate(int progress)
        {
            _eventAggregator.GetEvent<ProgressEvent>().Publish(
                new ProgressEventArgs
                {
                    ActionText = Resources.DownloadingFile,
                    Progress = progress,
                    ProgressMaximum = 100
                });
        }

        private ISaveFileDialog CreateDialog(Task task)
        {
            var defaultFilename = CreateDefaultFilename(task);
            ISaveFileDialogParameters dialogParameters = new SaveFileDialogParameters
            {
                Title = Resources.Export,
                DefaultFileName = defaultFilename,
                AllowedFileTypes = _supportedAudioFiles,
            };

            return _saveFileDialogFactory.CreateDialog(dialogParameters);
        }

        /// <summary>
        /// Builds "&lt;task id&gt; - &lt;title&gt;", strips invalid file-name characters and trims,
        /// then cuts the result to 50 characters. Example: id D12 and title "Note: a/b" give "D12 -
        /// Note ab".
        /// </summary>
        private string CreateDefaultFilename(Task task)
        {
            var defaultFilename = $"{_taskPropertiesFormatHelper.GetTaskId(task)} - {task.Title}";
            defaultFilename = CleanFilename(defaultFilename);
            if (defaultFilename.Length > MaxDefaultFileNameLength)
            {
                // Truncation happens after cleaning, so the 50-character limit applies to the
                // cleaned name.
                defaultFilename = defaultFilename.Substring(0, MaxDefaultFileNameLength);
            }

            return defaultFilename;
        }

        private static string CleanFilename(string filename)
        {
            return new string(filename.ToCharArray().Where(c => !Path.GetInvalidFileNameChars().Contains(c)).ToArray()).Trim();
        }

        /// <summary>
        /// Publishes a warning confirmation; confirming runs the export through onConfirmed, while
        /// declining closes any progress and re-enables the features that Export disabled.
        /// </summary>
        private void ConfirmSecurityRemoval(Func<object, System.Threading.Tasks.Task> onConfirmed)
        {
            _eventAggregator.GetEvent<ConfirmationEvent>().Publish(
                new DetailedConfirmation
                {
                    Title = Common.Infrastructure.Properties.Resources.ClientTitle,
                    Caption = Resources.ExportEncryptedCaption,
                    Content = Resources.ExportEncryptedContent,
                    MessageType = MessageType.Warning,
                    Callback = async notification =>
                    {
                        if (notification.Confirmed)
                        {
                            await onConfirmed(null);
                        }
                        else
                        {
                            this.HideProgressDialog();
                            this.DisableClientFeatures(DisableFeatureFlags.None);
                        }
                    }
                }
            );
        }
    }
}
