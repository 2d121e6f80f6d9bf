/*
 * Checks whether a task may be opened and, if so, drives the open. The task is validated, then
 * opened or fetched from the server, task options may be loaded, and transcription auxiliary files
 * are downloaded when connected. At the end it either publishes an OpenTaskEvent or dispatches an
 * error whose callback publishes the same event. Results come back as a nullable ErrorCode, where
 * null covers both a direct publish and the case of a task window already being open. A connection
 * flag, kept current from the session's status event, gates only the download step, and derived
 * helpers reuse AsyncAction with split mode on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Core;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.PubSubEvents;
using TaskOptions = TalraLio.Client.API.Model.TaskOptions;

namespace TalraLio.Client.Infrastructure.Helpers.ActionHelpers
{
    public class OpenHelper : IOpenHelper
    {
        private readonly ISession _session;
        private readonly IEventAggregator _eventAggregator;
        private readonly IUserRightService _userRightService;
        private readonly ITaskService _taskService;
        private readonly ILoggerService _loggerService;
        /// <summary>
        /// Run in array order by TryValidateTask, and again together with the fetched options by
        /// TryGetTaskOptions.
        /// </summary>
        private readonly ITaskValidator[] _taskValidators;
        private readonly Common.Infrastructure.Interaction.Helpers.IErrorDispatcher _notificationDispatcher;
        private readonly IDownloadManager _downloadManager;
        /// <summary>
        /// Used only to detect an already open task window and bring it to notice.
        /// </summary>
        private readonly Common.Infrastructure.Interfaces.ITaskWindowStateService _taskWindowStateHelper;
        /// <summary>
        /// Rights passed to UserHasSubsetOfRights when the folder is one of the split folders.
        /// </summary>
        private readonly IList<Guid> _openOtherUsersTasksRights = new List<Guid>
        {
            PelriRo.UserRights.EditItemsInSharedFolders,
            PelriRo.UserRights.EditOtherUsersTasks
        };

        /// <summary>
        /// Seeded from the session state at construction and overwritten by each later connection
        /// status change; read only before downloading files.
        /// </summary>
        private bool _isConnected;

        public OpenHelper(ISession session, IEventAggregator eventAggregator,
                          IErrorDispatcher notificationDispatcher, ITaskValidator[] taskValidators,
                          IDownloadManager downloadManager, Common.Infrastructure.Interfaces.ITaskWindowStateService taskWindowStateHelper)
        {
            _session = session ?? throw new ArgumentNullException(nameof(session));
            _userRightService = session.GetService<IUserRightService>();
            _loggerService = session.GetService<ILoggerService>();
            _taskService = session.GetService<ITaskService>();
            // At start, both the Connected and the Active session states count as connected.
            _isConnected = session.SessionInfo.State is State.Connected or State.Active;

            session.ConnectionStatusChanged += Session_ConnectionStatusChanged;

            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _notificationDispatcher = notificationDispatcher ?? throw new ArgumentNullException(nameof(notificationDispatcher));
            _downloadManager = downloadManager ?? throw new ArgumentNullException(nameof(downloadManager));
            _taskValidators = taskValidators ?? throw new ArgumentNullException(nameof(taskValidators));
            _taskWindowStateHelper = taskWindowStateHelper ?? throw new ArgumentNullException(nameof(taskWindowStateHelper));
        }

        private void Session_ConnectionStatusChanged(object sender, ConnectionStatusChangedArgs args)
        {
            // Any status other than Connected clears the flag, so the download step in AsyncAction
            // is skipped.
            _isConnected = args.ConnectionStatus == ConnectionStatus.Connected;
        }

        /// <summary>
        /// Opening needs no dedicated right here; subclasses override this.
        /// </summary>
        public virtual bool HasActionRight()
        {
            return true;
        }

        public virtual bool VerifyTask(Client.API.Model.Task task)
        {
            var verified = false;

            try
            {
                var userId = _session.UserId;

                // The author may always open the task; anyone else needs the right to edit other
                // users' tasks.
                if (task.Author.Equals(userId) || _userRightService.UserHasRight(PelriRo.UserRights.EditOtherUsersTasks))
                {
                    verified = true;
                }
            }
            catch (Exception ex)
            {
                _loggerService.Error(ex);
                // Unlike the folder checks, failures here are logged and then rethrown to the
                // caller.
                throw;
            }

            return verified;
        }

        public virtual bool VerifyFolderAndTask(TalraLioFolderType folderType, Client.API.Model.Task task)
        {
            var verified = false;

            try
            {
                // An unlocked task passes; a locked one passes only for the lock holder, or for
                // the author when the folder is the split-task folder.
                if (task.LockedBy.HasValue)
                {
                    var userId = _session.UserId;
                    // && binds tighter than ||, so this reads lockedByMe || (folder is SplitTask
                    // && authorIsMe).
                    if (task.LockedBy.Equals(userId) || folderType == TalraLioFolderType.SplitTask && task.Author.Equals(userId))
                    {
                        verified = true;
                    }
                }
                else
                {
                    verified = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, which leaves the result false.
                _loggerService.Error(ex);
            }

            return verified;
        }

        public virtual bool VerifyFolder(TalraLioFolderType folderType)
        {
            var verified = false;

            try
            {
                switch (folderType)
                {
                    case TalraLioFolderType.Archived:
                        // Archived tasks cannot be opened through this helper.
                        verified = false;
                        break;
                    case TalraLioFolderType.GeneralSplit:
                    case TalraLioFolderType.PersonalSplit:
                        verified = _userRightService.UserHasSubsetOfRights(_openOtherUsersTasksRights);
                        break;
                    default:
                        verified = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors, for example from the rights service, are logged and swallowed, leaving
                // false.
                _loggerService.Error(ex);
            }

            return verified;
        }

        public virtual ErrorCode? Action(Client.API.Model.Task task)
        {
            // Synchronous entry point: runs the open flow with split mode off and blocks until its
            // result is available.
            return AsyncAction(task, false).Result;
        }

        /// <summary>
        /// Shared by Action and by derived helpers; isSplitModeEnabled is only copied into the
        /// published event args.
        /// </summary>
        protected async System.Threading.Tasks.Task<ErrorCode?> AsyncAction(Client.API.Model.Task task, bool isSplitModeEnabled)
        {
            ErrorCode? errorCode = null;

            // If a task window is already open, that window is notified and null is returned
            // without opening anything.
            if (_taskWindowStateHelper.IsTaskOpen())
            {
                _taskWindowStateHelper.NotifyActiveTask();
                return errorCode;
            }

            TaskOptions taskOptions = null;
            // Non-fatal validation failures let the flow continue; only fatal ones end it here
            // with their code.
            if (!TryValidateTask(task, ref errorCode))
            {
                return errorCode;
            }

            // TryOpenTask replaces task with the server's copy. The two workflow codes are
            // recoverable: options are fetched and validated, and on success errorCode is reset to
            // null. Every other failure has already been dispatched and ends the flow.
            if (!TryOpenTask(ref task, ref errorCode))
            {
                if (errorCode == ErrorCode.TaskNoWorkflow || errorCode == ErrorCode.TaskContainedInWorkflow)
                {
                    var isFatal = false;
                    TryGetTaskOptions(task, ref taskOptions, ref errorCode, ref isFatal);
                    if (isFatal)
                    {
                        return errorCode;
                    }
                }
                else
                {
                    return errorCode;
                }
            }

            // When offline, the download is skipped and the flow goes on with the current
            // errorCode.
            if (_isConnected)
            {
                // The incoming code is returned unchanged unless the aggregate auxiliary-file
                // failure replaces it; any other download failure stops the open.
                var (downloadSucceeded, error) = await TryDownloadFiles(task, errorCode).ConfigureAwait(false);
                errorCode = error;

                if (!downloadSucceeded)
                {
                    return errorCode;
                }
            }

            // A task with a step description and no error so far is given the ExecuteWorkflow
            // code, so it reaches the event through the dispatcher instead of directly.
            if (!errorCode.HasValue && !string.IsNullOrEmpty(task.StepDescription))
            {
                errorCode = ErrorCode.ExecuteWorkflow;
            }

            if (!errorCode.HasValue)
            {
                _eventAggregator.GetEvent<OpenTaskEvent>().Publish(new OpenTaskEventArgs
                {
                    Task = task,
                    TaskOptions = taskOptions,
                    IsSplitMode = isSplitModeEnabled
                });
            }
            else
            {
                // The callback publishes the same event when the dispatcher invokes it, so a
                // non-null return code does not rule out the task being opened later.
                _notificationDispatcher.DispatchTaskError(task, errorCode.Value, TaskAction.Open,
                    n =>
                    {
                        _eventAggregator.GetEvent<OpenTaskEvent>().Publish(new OpenTaskEventArgs
                        {
                            Task = task,
                            TaskOptions = taskOptions,
                            IsSplitMode = isSplitModeEnabled
                        });
                    });
            }

            return errorCode;
        }

        private bool TryValidateTask(Client.API.Model.Task task, ref ErrorCode? errorCode)
        {
            try
            {
                // Merged tasks are rejected as fatal before any validator runs; with a null task
                // the ?. makes this comparison false, so the check is skipped.
                if (task?.Status.Id == PelriRo.DictationState.Merged)
                {
                    throw new TaskValidationException(ErrorCode.TaskMerged, true);
                }

                // The first validator that throws stops the loop, so later validators do not run
                // for that call.
                foreach (var validator in _taskValidators)
                {
                    validator.Validate(task);
                }
            }
            catch (TaskValidationException tve)
            {
                _loggerService.Error(tve);

                // Both fatal and non-fatal validation errors are shown; only fatal ones stop the
                // open.
                _notificationDispatcher.DispatchTaskError(task, tve.ErrorCode, TaskAction.Open);

                if (tve.IsFatal)
                {
                    errorCode = tve.ErrorCode;
                    return false;
                }
            }

            return true;
        }

        private void TryGetTaskOptions(Client.API.Model.Task task, ref TaskOptions taskOptions, ref ErrorCode? errorCode, ref bool isFatal)
        {
            try
            {
                // Options are requested for the task's author, not for the session user.
                taskOptions = _taskService.GetTaskOptions(task, task.Author);

                foreach (var validator in _taskValidators)
                {
                    validator.Validate(task, taskOptions);
                }

                // Reaching this point clears the workflow code that TryOpenTask set.
                errorCode = null;
            }
            catch (ApiException ex)
            {
                // API errors while loading options are always treated as fatal.
                _loggerService.Error(ex);

                _notificationDispatcher.DispatchTaskError(task, ex.ErrorCode, TaskAction.Open);
                errorCode = ex.ErrorCode;
                isFatal = true;
            }
            catch (TaskValidationException tve)
            {
                _loggerService.Error(tve);
                // A non-fatal failure leaves its code set, so AsyncAction later dispatches it with
                // the callback that still publishes the event.
                errorCode = tve.ErrorCode;
                isFatal = tve.IsFatal;
                if (tve.IsFatal)
                {
                    _loggerService.Error(tve);
                    _notificationDispatcher.DispatchTaskError(task, tve.ErrorCode, TaskAction.Open);
                }
            }
        }

        private bool TryOpenTask(ref Client.API.Model.Task task, ref ErrorCode? errorCode)
        {
            try
            {
                // Archived tasks are fetched with the calling thread's UI culture LCID; every
                // other task goes through Open.
                if (task.Status.Id == PelriRo.DictationState.Archived)
                {
                    task = _taskService.GetArchivedTask(task.Id, Thread.CurrentThread.CurrentUICulture.LCID);
                }
                else
                {
                    task = _taskService.Open(task.Id);
                }

                // A draft with no workflow, or a workflow whose id is Guid.Empty, counts as having
                // no workflow.
                if ((null == task.Workflow && task.Status?.Id == PelriRo.DictationState.Draft) ||
                    task.Workflow?.Id == Guid.Empty)
                {
                    errorCode = ErrorCode.TaskNoWorkflow;
                    return false;
                }

                // A workflow with no current step yields TaskContainedInWorkflow; AsyncAction
                // treats both codes as recoverable.
                if (null != task.Workflow && task.WorkflowStep == Guid.Empty)
                {
                    errorCode = ErrorCode.TaskContainedInWorkflow;
                    return false;
                }
            }
            catch (ApiException ex)
            {
                // After logging, the dispatcher also receives the exception as a LockException
                // when it is one, and null otherwise.
                _loggerService.Error(ex);

                // The error has already been shown, and its code is returned to AsyncAction.
                _notificationDispatcher.DispatchTaskError(task, ex.ErrorCode, TaskAction.Open, null, ex as LockException);

                errorCode = ex.ErrorCode;
                return false;
            }
            catch (TaskValidationException tve)
            {
                // Here every validation failure is final, unlike in TryValidateTask.
                _loggerService.Error(tve);

                _notificationDispatcher.DispatchTaskError(task, tve.ErrorCode, TaskAction.Open);
                errorCode = tve.ErrorCode;
                return false;
            }

            return true;
        }

        private async System.Threading.Tasks.Task<(bool, ErrorCode?)> TryDownloadFiles(Client.API.Model.Task task, ErrorCode? errorCode)
        {
            try
            {
                // Only auxiliary files of the two transcription types are downloaded; files
                // without auxiliary data are skipped.
                var filesOfAuxiliaryType = task.Files.Where(x => x.AuxiliaryFile != null && (x.AuxiliaryFile.Type == AuxFileDataType.Transcription || x.AuxiliaryFile.Type == AuxFileDataType.TranscriptionIdx)).ToList();
                await _downloadManager.DownloadFiles(filesOfAuxiliaryType).ConfigureAwait(false);
            }
            catch (ClientException ce)
            {
                // This aggregate failure does not stop the open: its code flows on and is later
                // dispatched with the publishing callback.
                if (ce.ErrorCode == ErrorCode.AggregateAuxiliaryFileFailure)
                {
                    errorCode = ce.ErrorCode;
                }
                else
                {
                    _notificationDispatcher.DispatchTaskError(task, ce.ErrorCode, TaskAction.Open);
                    return (false, ce.ErrorCode);
                }
            }

            // Reports success along with the incoming code, or with the aggregate code if it
            // replaced it.
            return (true, errorCode);
        }
    }
}
