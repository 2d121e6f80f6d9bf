/*
 * Cancels a pending split on a task through the session's task service, and answers the checks
 * used before that action is offered: the user's right, the folder and the task's state. Action
 * runs its steps in order: it confirms the session is open (dispatching an error if not), refuses
 * a task with no ETag, then calls CancelSplit with the task id and ETag. A true result becomes
 * Success and false becomes null. An ApiException is dispatched, logged and its code returned. The
 * services come from the session once, in the constructor.
 */
using System;
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Core;
using TalraLio.NetCommon;

namespace TalraLio.Client.Infrastructure.Helpers.ActionHelpers
{
    public class CancelSplitTaskHelper : ICancelSplitTaskHelper
    {
        private readonly ISession _session;
        private readonly IUserRightService _userRightService;
        private readonly IErrorDispatcher _notificationDispatcher;
        private readonly ILoggerService _loggerService;

        private readonly ITaskService _taskService;

        /// <summary>
        /// Both arguments must be non-null. The three services are resolved once here, and every
        /// later call uses these same instances.
        /// </summary>
        public CancelSplitTaskHelper(ISession session, IErrorDispatcher notificationDispatcher)
        {
            _session = session ?? throw new ArgumentNullException(nameof(session));
            _notificationDispatcher = notificationDispatcher ?? throw new ArgumentNullException(nameof(notificationDispatcher));

            _userRightService = _session.GetService<IUserRightService>();
            _taskService = _session.GetService<ITaskService>();
            _loggerService = _session.GetService<ILoggerService>();
        }

        public ErrorCode? Action(Task task)
        {
            if (!VerifySessionStatus(task))
            {
                return ErrorCode.SessionNotOpen;
            }

            // VerifyTask also requires an ETag, but Action checks again because it can be called
            // without VerifyTask. A missing ETag is logged and returned as NullEtag without
            // reaching the service.
            if (task.ETag == null)
            {
                _loggerService.Error("Task ETag is null, cannot cancel split.");
                return ErrorCode.NullEtag;
            }

            try
            {
                // A false result from CancelSplit gives null, not an error code, so callers get
                // null for a plain refusal and an ErrorCode for everything else.
                return _taskService.CancelSplit(task.Id, task.ETag) ? ErrorCode.Success : (ErrorCode?) null;
            }
            catch (ApiException ex)
            {
                // The dispatch here names TaskAction.CancelSplitTask, while a closed session is
                // reported under TaskAction.Act in VerifySessionStatus.
                _notificationDispatcher.DispatchTaskError(task, ex.ErrorCode, TaskAction.CancelSplitTask);
                _loggerService.Error(ex);
                return ex.ErrorCode;
            }
        }

        public bool HasActionRight()
        {
            return _userRightService.UserHasRight(PelriRo.UserRights.EnableSplitTask);
        }

        public bool VerifyFolder(TalraLio.NetCommon.TalraLioFolderType folderType)
        {
            // Every folder type passes except RecycleBin, SearchResult and AuthorFile.
            return folderType != TalraLioFolderType.RecycleBin && folderType != TalraLioFolderType.SearchResult && folderType != TalraLioFolderType.AuthorFile;
        }

        public bool VerifyFolderAndTask(TalraLio.NetCommon.TalraLioFolderType folderType, Task task)
        {
            // The task check runs first. The folder is only checked when the task passes.
            return VerifyTask(task) && VerifyFolder(folderType);
        }

        public bool VerifyTask(Task task)
        {
            // Only a task whose status id is AwaitingSplit and which has an ETag qualifies. A null
            // Status would throw here rather than return false.
            return task.Status.Id == PelriRo.DictationState.AwaitingSplit && task.ETag != null;
        }

        private bool VerifySessionStatus(Task task)
        {
            // The null-conditional chain makes a missing SessionInfo count as not open.
            var isSessionOpen = _session?.SessionInfo?.State == State.Open;

            if (!isSessionOpen)
            {
                _notificationDispatcher.DispatchTaskError(task, ErrorCode.SessionNotOpen, TaskAction.Act);
            }

            return isSessionOpen;
        }
    }
}
