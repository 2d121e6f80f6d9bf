/*
 * Extends the open flow to enable split mode on "Now" tasks, replacing the right, task and folder
 * checks. Its Action checks the connection and the work type first, then runs the base AsyncAction
 * with split mode on. It keeps its own connection flag from the same session event as the base
 * class, but treats a missing SessionInfo as connected. IsActionVisible combines the right check
 * and the folder check without looking at any task.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Core;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.PubSubEvents;
using System;

namespace TalraLio.Client.Infrastructure.Helpers.ActionHelpers
{
    public class SplitNowTaskHelper : OpenHelper, ISplitNowTaskHelper
    {
        private readonly IUserRightService _userRightService;
        /// <summary>
        /// Separate from the base class's private flag; only this class's Action reads it.
        /// </summary>
        private bool _isConnected;
        private readonly ISession _session;
        private readonly IErrorDispatcher _notificationDispatcher;

        public SplitNowTaskHelper(
            ISession session,
            ITaskWindowStateService taskWindowStateHelper,
            IEventAggregator eventAggregator,
            IErrorDispatcher notificationDispatcher,
            ITaskValidator[] taskValidators, IDownloadManager downloadManager)
            : base(session, eventAggregator, notificationDispatcher, taskValidators,
                   downloadManager, taskWindowStateHelper)
        {
            _session = session ?? throw new ArgumentNullException(nameof(session));
            _notificationDispatcher = notificationDispatcher ?? throw new ArgumentNullException(nameof(notificationDispatcher));
            _userRightService = session.GetService<IUserRightService>();

            session.ConnectionStatusChanged += Session_ConnectionStatusChanged;
            // A null SessionInfo counts as connected; otherwise Connected or Active does.
            _isConnected = _session.SessionInfo == null || _session.SessionInfo.State is State.Connected or State.Active;
        }

        public override bool HasActionRight()
        {
            return _userRightService.UserHasRight(PelriRo.UserRights.EnableSplitTask);
        }

        public override bool VerifyTask(API.Model.Task task)
        {
            // A Now task qualifies when it is pending, has failed a split, or is in progress and
            // locked by the current user.
            return task.TaskType == TaskTypes.Now &&
                   (task.Status.Id == PelriRo.DictationState.Pending ||
                    task.Status.Id == PelriRo.DictationState.FailedSplit ||
                    VerifyLockedTask(task));
        }

        public override bool VerifyFolderAndTask(TalraLioFolderType folderType, API.Model.Task task)
        {
            return VerifyTask(task) && VerifyFolder(folderType);
        }

        public override bool VerifyFolder(TalraLioFolderType folderType)
        {
            // Every folder is allowed except the split-task, archived and personal folders.
            return folderType != TalraLioFolderType.SplitTask &&
                   folderType != TalraLioFolderType.Archived &&
                   folderType != TalraLioFolderType.Personal;
        }

        public override ErrorCode? Action(API.Model.Task task)
        {
            // Both early failures are dispatched with the EnableSplit action rather than Open, and
            // they return without entering the base flow.
            if (!_isConnected)
            {
                var errorCode = ErrorCode.ServerNotConnected;
                _notificationDispatcher.DispatchTaskError(task, errorCode, TaskAction.EnableSplit);
                return errorCode;
            }

            // Guid.Empty means no work type is assigned.
            if (task.WorkTypeId == Guid.Empty)
            {
                var errorCode = ErrorCode.TaskNoWorkType;
                _notificationDispatcher.DispatchTaskError(task, errorCode,
                    TaskAction.EnableSplit);
                return errorCode;
            }

            // Blocks on the shared open flow; the published event carries IsSplitMode = true.
            return AsyncAction(task, true).Result;
        }

        public bool IsActionVisible(TalraLioFolderType folderType)
        {
            // Does not look at any task, so visibility can be decided from the folder and the
            // user's right alone.
            return HasActionRight() && VerifyFolder(folderType);
        }

        private bool VerifyLockedTask(API.Model.Task task)
        {
            if (task.Status.Id == PelriRo.DictationState.InProgress)
            {
                // An in-progress task that is unlocked, or locked by someone else, fails.
                return task.LockedBy.HasValue ? task.LockedBy.Value.Equals(_session.UserId) : false;
            }

            return false;
        }

        private void Session_ConnectionStatusChanged(object sender, ConnectionStatusChangedArgs args)
        {
            // Same rule as the base class: only Connected sets the flag.
            _isConnected = args.ConnectionStatus == ConnectionStatus.Connected;
        }
    }
}
