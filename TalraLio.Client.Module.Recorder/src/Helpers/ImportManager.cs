/*
 * Runs a file import in two calls. SelectOnBehalfOf checks the session and that enabled authors
 * exist, then shows a modal author search. Import lets the user pick a file, shows progress and
 * disables SELMERIA export/import while a background task validates, copies and converts it. The
 * author chosen in the dialog reaches this class only through ImportUserSearchClosingEvent, which
 * stores it in a shared nullable field that is later handed to the task creator. That field is
 * cleared before the dialog opens, on a cancelled file pick and at the end of every import task,
 * so a selection is used for at most one import. Errors are reported through the error dispatcher
 * with the FileImport action instead of being thrown.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Infrastructure.Dialogs;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Module.Recorder.Properties;
using TalraLio.Client.Module.Recorder.View;
using TalraLio.Core;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Threading.Tasks;
using SessionState = TalraLio.Client.API.Comms.Session.States.State;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    /// <summary>
    /// Imports an audio file, optionally on behalf of another author, converts it to SELMERIA and opens
    /// it as a new voice task. Conversion runs on the injected task scheduler, off the calling
    /// thread.
    /// </summary>
    public class ImportManager : IImportManager
    {
        private readonly ISession _session;
        private readonly IErrorDispatcher _errorDispatcher;
        private readonly IUserService _userService;
        private readonly IProgressDialogService _progressDialogService;
        private readonly IEventAggregator _eventAggregator;
        private readonly TaskScheduler _taskScheduler;
        private readonly IDialogService _dialogService;
        private readonly IImportFIleHelper _importFileHelper;
        private readonly IImportManagerTaskCreator _importManagerTaskCreator;

        /// <summary>
        /// Holds the author chosen in the search dialog, or null when there is none. It is written
        /// by the event handler and cleared by both public methods.
        /// </summary>
        private Guid? _submitOnBehalfOf;

        private static readonly Uri ImportUserSearchViewUri = new Uri(typeof(ImportUserSearchView).FullName, UriKind.Relative);

        public ImportManager(ISession session, IErrorDispatcher errorDispatcher, IProgressDialogService progressDialogService, IEventAggregator eventAggregator, Lazy<TaskScheduler> taskScheduler, IDialogService dialogService, IImportFIleHelper importFileHelper, IImportManagerTaskCreator importManagerTaskCreator)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            _session = session;

            _errorDispatcher = errorDispatcher ?? throw new ArgumentNullException("errorDispatcher");
            _progressDialogService = progressDialogService ?? throw new ArgumentNullException("progressDialogService");
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException("eventAggregator");
            // The scheduler is taken from the Lazy here, at construction, not when the first
            // import starts.
            _taskScheduler = taskScheduler.Value ?? throw new ArgumentNullException("taskScheduler");
            _dialogService = dialogService ?? throw new ArgumentNullException("dialogService");
            _importFileHelper = importFileHelper ?? throw new ArgumentNullException("importFileHelper");
            _importManagerTaskCreator = importManagerTaskCreator ?? throw new ArgumentNullException("importManagerTaskCreator");

            _userService = _session.GetService<IUserService>();

            // The subscription lasts for the object's lifetime, so any publish of this event
            // overwrites the pending selection.
            _eventAggregator.GetEvent<ImportUserSearchClosingEvent>().Subscribe(OnImportAuthorSearchClosed);
        }

        public bool SelectOnBehalfOf()
        {
            // A session that is not connected fails at once with SessionInvalid, before any author
            // lookup.
            if (_session.SessionInfo.State != SessionState.Connected)
            {
                _errorDispatcher.DispatchTaskError(null, ErrorCode.SessionInvalid, TaskAction.FileImport);
                return false;
            }

            try
            {
                if (ValidateAuthorCount())
                {
                    var dialogProperties = new DialogServiceProperties
                    {
                        Title = Resources.FileImport,
                        AllowResize = false,
                        ShowInTaskbar = false,
                        Style = System.Windows.WindowStyle.SingleBorderWindow,
                        IsModal = true,
                        ActivateOwner = true,
                        Position = DialogServicePositioning.CentreHost,
                        Icon = "pack://application:,,,/TalraLio.Client.Module.Devices;component/Resources/Voice-Icon-32x32.png"
                    };

                    _submitOnBehalfOf = null;
                    _dialogService.ShowDialog(ImportUserSearchViewUri, dialogProperties);

                    // The field is cleared before the dialog opens, so only a selection made in
                    // it passes this check.
                    if (_submitOnBehalfOf.HasValue)
                    {
                        return true;
                    }
                }
                else
                {
                    _errorDispatcher.DispatchTaskError(null, ErrorCode.UserAuthorCountZero, TaskAction.FileImport);
                }

                return false;
            }
            catch (Exception ex)
            {
                // Covers failures from the author lookup and from showing the dialog. An
                // ApiException keeps its own code, anything else becomes UnspecifiedError, and
                // false is returned either way.
                var apiException = ex as ApiException;
                if (apiException != null)
                {
                    _errorDispatcher.DispatchTaskError(null, apiException.ErrorCode, TaskAction.FileImport);
                }
                else
                {
                    _errorDispatcher.DispatchTaskError(null, ErrorCode.UnspecifiedError, TaskAction.FileImport);
                }
                return false;
            }
        }

        private bool ValidateAuthorCount()
        {
            int count;
            // Only the out count is used and the returned authors are discarded. Disabled users
            // are left out, so if every author is disabled the count is 0 and the caller reports
            // UserAuthorCountZero.
            _userService.GetAuthors(new UserSearchCondition
            {
                ExcludeDisabledUsers = true
            }, null, out count);

            return count > 0;
        }

        private void OnImportAuthorSearchClosed(ImportUserSearchClosingEventArgs args)
        {
            _submitOnBehalfOf = args.SelectedUserId;
        }

        public void Import()
        {
            var filePath = _importFileHelper.SelectFileForImport();

            // A null path means no file was chosen. The pending author is dropped so a later
            // Import does not reuse it, and neither the progress dialog nor the feature lock is
            // raised.
            if (filePath == null)
            {
                _submitOnBehalfOf = null;
                return;
            }

            // The progress dialog and the feature lock are raised on the calling thread before the
            // task starts; the finally block inside the task is what releases both.
            _progressDialogService.ShowDialog(Resources.FileImport);

            _eventAggregator.GetEvent<DisableClientFeatureEvent>().Publish(new DisableClientFeatureEventArgs
            {
                Features = DisableFeatureFlags.SelmeriaExportImport
            });

            // The finishing progress event and the re-enable event are published even if the
            // helper calls in this task throw.
            var task = new System.Threading.Tasks.Task(() =>
            {
              try
              {
                _eventAggregator.GetEvent<ProgressEvent>().Publish(new ProgressEventArgs
                {
                    ActionText = Resources.ConvertingFile,
                    ProgressMaximum = -1
                });

                string extension;
                // The extension found here is passed on later, in ImportFileEvent.
                if (_importFileHelper.ValidateFileType(filePath, out extension))
                {
                    string workingFilePath;
                    // When the copy returns false, nothing is dispatched here and only the finally
                    // block runs.
                    if (_importFileHelper.CopyAudioFileToWorkingDirectory(filePath, out workingFilePath))
                    {
                        ConvertToSelmeria(workingFilePath, extension);
                    }
                }
                else
                {
                    _errorDispatcher.DispatchTaskError(null, ErrorCode.InvalidFileFormat, TaskAction.FileImport);
                }
              }
              finally
              {
                // The field is cleared inside the task, not on the caller, so it still holds the
                // chosen author when ConvertToSelmeria reads it above.
                _submitOnBehalfOf = null;

                _eventAggregator.GetEvent<ProgressEvent>().Publish(new ProgressEventArgs
                {
                    Finished = true
                });

                _eventAggregator.GetEvent<DisableClientFeatureEvent>().Publish(new DisableClientFeatureEventArgs
                {
                    Features = DisableFeatureFlags.None
                });
              }
            });

            // Import returns as soon as the task is queued. Results arrive through events and the
            // error dispatcher.
            task.Start(_taskScheduler);
        }

        /// <summary>
        /// Converts the working copy to SELMERIA and creates the task. Both temporary files are deleted
        /// afterwards, whatever the result.
        /// </summary>
        private void ConvertToSelmeria(string workingDirectoryFilePath, string extension)
        {
			ErrorCode result = _importFileHelper.ConvertToSelmeria(workingDirectoryFilePath, out var selmeriaFileName, out var dictationLength, out var confidential);
			// Only None counts as success, and then ImportFileEvent is published before the task
			// is created. EncodingError and InvalidFileFormat are reported with their own codes,
			// and any other code gets the dispatcher's generic FileImport error.
			switch (result)
			{
				case ErrorCode.None:
					_eventAggregator.GetEvent<ImportFileEvent>().Publish(new ImportFileEventArgs(dictationLength, extension, confidential));
					_importManagerTaskCreator.CreateTask(selmeriaFileName, dictationLength, confidential, _submitOnBehalfOf);
					break;
				case ErrorCode.EncodingError:
				case ErrorCode.InvalidFileFormat:
					_errorDispatcher.DispatchTaskError(null, result, TaskAction.FileImport);
					break;
				default:
					_errorDispatcher.DispatchTaskError(TaskAction.FileImport);
					break;
			}

			// Deletion runs after the switch for every result code, failures included.
			_importFileHelper.DeleteWorkingDirectoryFile(workingDirectoryFilePath);
			// The SELMERIA file is deleted right after CreateTask, so the task service must have
			// finished reading it by then.
			_importFileHelper.DeleteWorkingDirectoryFile(selmeriaFileName);
		}
	}
}
