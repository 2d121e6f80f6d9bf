/*
 * Checks whether a task may be previewed and, if so, fetches its preview from the task service and
 * publishes it on PreviewTaskEvent. The constructor takes the user-right, logger and task services
 * from the session and tracks connection state through the session's ConnectionStatusChanged
 * event. Action runs its steps in a fixed order: offline check, validation, preview request, then
 * publish. Each failing step returns an ErrorCode instead of throwing. The visibility and Verify
 * methods apply the same folder, status and right checks without calling the server.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Core;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Helpers.ActionHelpers
{
    public class TaskPreviewHelper : ITaskPreviewHelper
    {
        private readonly ISession _session;
        private readonly IUserRightService _userRightService;
        private readonly ILoggerService _loggerService;
        private readonly ITaskService _taskService;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Set in the constructor and overwritten on each ConnectionStatusChanged. Action returns
        /// CannotCompleteActionOffline without doing anything else while this is false.
        /// </summary>
        private bool _isConnected;
        /// <summary>
        /// Rights passed to UserHasSubsetOfRights when a Secretary folder is checked. How many of
        /// the two must be held is decided by that service.
        /// </summary>
        private readonly IList<Guid> _openOtherUsersTasksRights = new List<Guid>()
        {
            PelriRo.UserRights.EditItemsInSharedFolders,
            PelriRo.UserRights.EditOtherUsersTasks
        };

        public TaskPreviewHelper(ISession session, IEventAggregator eventAggregator)
        {
            // Checked before any use because every service is resolved from the session. The event
            // aggregator is checked only after the services are resolved and the handler is
            // attached.
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            _userRightService = session.GetService<IUserRightService>();
            _loggerService = session.GetService<ILoggerService>();
            _taskService = session.GetService<ITaskService>();
            // A session with no SessionInfo counts as connected; otherwise the helper is connected
            // only when the state is Live.
            _isConnected = session.SessionInfo == null || session.SessionInfo.State == API.Comms.Session.States.State.Live;
            session.ConnectionStatusChanged += Session_ConnectionStatusChanged;
            _session = session;
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));

        }
        
        /// <summary>
        /// Returns null on success, after publishing the preview. Otherwise it returns the code of
        /// the first step that failed. For example, when offline it returns
        /// CannotCompleteActionOffline before any validation or server call.
        /// </summary>
        public ErrorCode? Action(Task task)
        {
            if (!_isConnected)
            {
                return ErrorCode.CannotCompleteActionOffline;
            }

            var validationResult = TryValidateTask(task);
            if (!validationResult.Item1)
            {
                return validationResult.Item2;
            }
            
            // Read only after validation passes. The user's locale is passed with the preview
            // request.
            var locale = _session.SessionInfo.UserInfo.Locale;
            
            // On success, the ref argument rebinds Action's local task to the object the service
            // returned, so the published payload is the preview result. The caller's own variable
            // is not changed.
            var previewResult = TryPreviewTask(ref task, locale);
            if (!previewResult.Item1)
            {
                return previewResult.Item2;
            }
            
            _eventAggregator.GetEvent<Events.PreviewTaskEvent>().Publish(new Events.PreviewTaskEventArgs{Task = task});

            // The default of ErrorCode? is null, which callers receive as success.
            return default;
        }

        /// <summary>
        /// Both the preview right and the folder check must pass.
        /// </summary>
        public bool ShouldPreviewButtonBeVisible(TalraLioFolderType folderType)
        {
            return (HasActionRight() &&
                    VerifyFolder(folderType));
        }

        public bool HasActionRight()
        {
            return _userRightService.UserHasRight(PelriRo.UserRights.PreviewTask);
        }

        /// <summary>
        /// Reads task.Status.Id directly, so the task must be non-null. ValidateTaskToPreview
        /// checks for null before calling this. Archived and Draft tasks are rejected.
        /// </summary>
        public bool VerifyTask(Task task)
        {
            return task.Status.Id != PelriRo.DictationState.Archived &&
                   task.Status.Id != PelriRo.DictationState.Draft;
        }

        public bool VerifyFolderAndTask(TalraLioFolderType folderType, Task task)
        {
            return VerifyFolder(folderType) &&
                   VerifyTask(task);
        }
        
        /// <summary>
        /// Secretary folders depend on the other-users rights, the All folder type always returns
        /// false, and every other folder type returns true.
        /// </summary>
        public bool VerifyFolder(TalraLioFolderType folderType)
        {
            if (folderType == TalraLioFolderType.Secretary)
            {
                return VerifySecretaryFolderRights();
            }

            return folderType != TalraLioFolderType.All;
        }

        /// <summary>
        /// Any exception from the right service is logged and treated as not having the rights, so
        /// the result is false.
        /// </summary>
        private bool VerifySecretaryFolderRights()
        {
            try
            {
                return _userRightService.UserHasSubsetOfRights(_openOtherUsersTasksRights);
            }
            catch (Exception e)
            {
                _loggerService.Error(e);
            }

            return false;
        }


        /// <summary>
        /// Only ApiException is caught and turned into its error code. Any other exception
        /// propagates out of Action.
        /// </summary>
        private (bool,ErrorCode?) TryPreviewTask(ref Task task, int locale)
        {
            try
            {
                task = _taskService.Preview(task.Id, locale);
            }
            catch (ApiException ex)
            {
                _loggerService.Error(ex);
                return (false, ex.ErrorCode);
            }

            return (true, default);
        }

        /// <summary>
        /// Converts exceptions from ValidateTaskToPreview into a result tuple. A
        /// TaskValidationException keeps its own code, and anything else, such as the
        /// ArgumentNullException for a null task, becomes GeneralUnknown.
        /// </summary>
        private (bool, ErrorCode?) TryValidateTask(Task task)
        {
            try
            {
                ValidateTaskToPreview(task);
                return (true,default);
            }
            catch (TaskValidationException taskValidationException)
            {
                _loggerService.Error(taskValidationException);
                return (false,taskValidationException.ErrorCode);
            }
            catch (Exception e)
            {
                _loggerService.Error(e);
                return (false, ErrorCode.GeneralUnknown);
            }
        }
        
        /// <summary>
        /// Checks run in order and the first failure wins. Archived and Draft tasks fail VerifyTask
        /// with InvalidTaskSelection before the deleted, merged and split checks run. The right
        /// check runs last, so a user without the right who selects a deleted task gets
        /// TaskHasBeenDeleted, not CannotPreview.
        /// </summary>
        private void ValidateTaskToPreview(Task task)
        {
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task) + " is null");
            }

            if (!VerifyTask(task))
            {
                throw new TaskValidationException(ErrorCode.InvalidTaskSelection, true);
            }

            if (task.Status.Id == PelriRo.DictationState.Deleted)
            {
                throw new TaskValidationException(ErrorCode.TaskHasBeenDeleted, true);
            }

            if (task.Status.Id == PelriRo.DictationState.Merged)
            {
                throw new TaskValidationException(ErrorCode.MergedTaskHasBeenDeleted, true);

            }

            if (task.Status.Id == PelriRo.DictationState.Split)
            {
                throw new TaskValidationException(ErrorCode.SplitTaskHasBeenDeleted, true);
            }

            if (!HasActionRight())
            {
                throw new TaskValidationException(ErrorCode.CannotPreview, true);
            }
        }

        /// <summary>
        /// Any status other than Connected marks the helper as offline.
        /// </summary>
        private void Session_ConnectionStatusChanged(object sender, ConnectionStatusChangedArgs args)
        {
            _isConnected = args.ConnectionStatus == ConnectionStatus.Connected;
        }
    }
}
