/*
 * Turns a failed task operation, described by an error code and the action being attempted, into a
 * caption, a content text and a severity, and shows the result through the notification
 * dispatcher. DispatchTaskError builds the message with GetNotificationMessages, which switches on
 * the error code and hands some codes to helpers for offline, workflow-missing or generic
 * per-action text. ShowNotification then drops any message with an empty caption or content and
 * sends the rest to an information, warning or error notification according to its severity.
 * GetNotificationMessages is public, so a caller can build the message without showing it. The
 * only state is the dispatcher and the user right service, both set in the constructor and never
 * changed.
 */
namespace TalraLio.Client.Common.Infrastructure.Interaction.Helpers
{
    using System;
    using API;
    using API.Model;
    using API.Services.Interfaces;
    using Core;
    using Infrastructure.Helpers;
    using Models;
    using NetCommon;
    using Properties;
    using Prism = Microsoft.Practices.Prism;

    /// <summary>
    /// Maps task error codes and task actions to a caption, content and severity, and shows the
    /// result through the notification dispatcher.
    /// </summary>
    public class ErrorDispatcher : IErrorDispatcher
    {
        /// <summary>
        /// Receives every message that passes ShowNotification's checks, together with the caller's
        /// callback.
        /// </summary>
        private readonly INotificationDispatcher _notificationDispatcher;
        /// <summary>
        /// Used only by GetWorkflowMissingMessage, to choose between the author and secretary texts
        /// for an in-progress or pending task.
        /// </summary>
        private readonly IUserRightService _userRightService;

        /// <summary>
        /// Neither argument is checked for null here, so a null dispatcher only shows up later,
        /// when the first message reaches ShowNotification.
        /// </summary>
        public ErrorDispatcher(INotificationDispatcher notificationDispatcher, ISession session)
        {
            _notificationDispatcher = notificationDispatcher;
            // The user right service is resolved once from the session at construction, so later
            // right checks use that session's service.
            _userRightService = session.GetService<IUserRightService>();
        }

        /// <summary>
        /// This class never calls the callback itself. It only hands it to the dispatcher, so when
        /// a message is suppressed the callback is not passed anywhere. apiException is read only
        /// for the TaskIsStillLocked code.
        /// </summary>
        public void DispatchTaskError(Task task, ErrorCode errorCode, TaskAction action, Action<Prism.Interactivity.InteractionRequest.INotification> callback = null, ApiException apiException = null)
        {
            // GetNotificationMessages never returns null in the shown code, so the fallback branch
            // below only runs if that method is overridden or changed.
            var notification = GetNotificationMessages(task, errorCode, action, callback, apiException);

            if (notification != null)
            {
                ShowNotification(notification, callback);
            }
            else
            {
                // This calls the two-argument overload, which builds the generic message from the
                // action alone.
                DispatchTaskError(action, callback);
            }
        }

        /// <summary>
        /// Shows the generic per-action message, with content GenericError unless the action sets
        /// its own text.
        /// </summary>
        public void DispatchTaskError(TaskAction action, Action<Prism.Interactivity.InteractionRequest.INotification> callback = null)
        {
            // The result always has Error severity. For example, Lock gives the caption
            // TaskCannotBeLocked and the content GenericError, shown as an error notification.
            var notification = GetActionMessage(action);
            ShowNotification(notification, callback);
        }

        /// <summary>
        /// Builds the message for an error code without showing it. Codes not listed fall back to
        /// the generic action message, and the callback argument is not used here.
        /// </summary>
        public IErrorMessageContents GetNotificationMessages(Task task, ErrorCode errorCode, TaskAction action, Action<Prism.Interactivity.InteractionRequest.INotification> callback = null, ApiException apiException = null)
        {
            // The fresh object starts with no caption or content. Cases that return a helper
            // result or assign a new object discard it.
            IErrorMessageContents notification = new ErrorMessageContents();

            // Each case fills the three fields of the fresh object, replaces the object with a
            // helper result, or returns a helper result at once. No case shows anything, so the
            // caller decides whether to display the result.
            switch (errorCode)
            {
                case ErrorCode.TaskLocked:
                    // The step description holds the lock explanation. If it is missing or empty,
                    // the generic action message is used, because ShowNotification drops messages
                    // with empty content.
                    if (task != null && !string.IsNullOrEmpty(task.StepDescription))
                    {
                        notification.Caption = Resources.WorkflowWarningCaption;
                        notification.Content = task.StepDescription;
                        notification.MessageType = MessageType.Warning;
                    }
                    else
                    {
                        // This returns straight away and skips the break, giving the same result
                        // as the default case would.
                        return GetActionMessage(action);
                    }

                    break;

                case ErrorCode.SecurityNotConfigured:
                    notification.Caption = Resources.SecurityNotConfiguredCaption;
                    notification.Content = Resources.SecurityNotConfigured;
                    notification.MessageType = MessageType.Error;
                    break;

                case ErrorCode.TaskPasswordProtected:
                    notification.Caption = Resources.TaskPasswordProtectedCaption;
                    notification.Content = Resources.TaskPasswordProtectedContent;
                    notification.MessageType = MessageType.Warning;
                    break;

                case ErrorCode.NotConnected:
                case ErrorCode.ClientOffline:
                    // Both connection codes share one set of action-specific texts. For example,
                    // ClientOffline with the Import action gives ImportOfflineCaption and
                    // ImportOfflineContent as a warning.
                    notification = GetOfflineMessage(task, action);
                    break;

                case ErrorCode.NoWorkflowDefinitionsAvailable:
                    // Caption and content come from resources with swapped-looking names. Check
                    // the resource text before changing this pairing.
                    notification.Caption = Resources.FailedToRetrieveWorkflows;
                    notification.Content = Resources.FailedToRetrieveWorkflowsCaption;
                    notification.MessageType = MessageType.Warning;
                    break;

                case ErrorCode.NoWorkflowDefinitions:
                    notification.Caption = Resources.NoWorkflowCaption;
                    notification.Content = Resources.NoWorkflowContent;
                    notification.MessageType = MessageType.Warning;
                    break;

                case ErrorCode.WorkflowUnavailable:
                case ErrorCode.NoWorkflowStepDefinitions:
                    // The workflow-missing text depends on the task status and the user's rights,
                    // so without a task only the action message can be given.
                    notification = task != null ? GetWorkflowMissingMessage(task) : GetActionMessage(action);
                    break;

                case ErrorCode.PriorityMissing:
                    notification.Caption = Resources.MissingPriorityCaption;
                    notification.Content = Resources.MissingPriorityContent;
                    notification.MessageType = MessageType.Warning;
                    break;

                case ErrorCode.PriorityUnavailable:
                    notification.Caption = Resources.PrioritiesUnavailableCaption;
                    notification.Content = Resources.PrioritiesUnavailableContent;
                    notification.MessageType = MessageType.Error;
                    break;

                case ErrorCode.DefaultPrioritySpecifiedButNotValid:
                    notification.Caption = Resources.DefaultPriorityUnspecifiedCaption;
                    notification.Content = Resources.DefaultPriorityUnspecifiedContent;
                    notification.MessageType = MessageType.Warning;
                    break;

                case ErrorCode.TaskIsStillLocked:
                    // The severity is set first so the two branches below only fill in the text.
                    // The fallback branch replaces the whole object, severity included.
                    notification.MessageType = MessageType.Information;

                    // Server exception text takes priority over local lock details because it
                    // explains why the unlock failed.
                    if (apiException != null)
                    {
                        notification.Caption = Resources.SingleTaskCannotBeUnlockedCaption;
                        // The server message is used as the content without change. If it is
                        // empty, ShowNotification drops the whole message even though the caption
                        // is set.
                        notification.Content = apiException.Message;
                    }
                    else if (task != null)
                    {
                        // LockedByName fills the {0} placeholder in both resource strings. A null
                        // name formats as an empty string.
                        notification.Caption = string.Format(Resources.TaskLockedCaption, task.LockedByName);
                        notification.Content = string.Format(Resources.TaskLockedContent, task.LockedByName);
                    }
                    else
                    {
                        // With neither an exception nor a task, an Unlock action gives the caption
                        // TaskCantBeUnlockedCaption with GenericError, shown as an error and not
                        // as information.
                        notification = GetActionMessage(action);
                    }

                    break;

                case ErrorCode.TaskIsLockedByAnotherUser:
                    // This code and the next share the recall caption and differ only in the
                    // content, which explains why the recall was refused.
                    notification.Caption = Resources.TasksCannotBeRecalledCaption;
                    notification.Content = Resources.TaskCannotBeRecalledLockedContent;
                    notification.MessageType = MessageType.Warning;
                    break;

                case ErrorCode.OnlyRetryUploadsCanBecancelled:
                    notification.Caption = Resources.TasksCannotBeRecalledCaption;
                    notification.Content = Resources.TaskCannotBeRecalledNotOwnedContent;
                    notification.MessageType = MessageType.Warning;
                    break;

                case ErrorCode.TaskCannotBeCancelled:
                    notification.Caption = Resources.TaskUploadCannotBeCancelledCaption;
                    notification.Content = Resources.TaskUploadCannotBeCancelledContent;
                    notification.MessageType = MessageType.Warning;
                    break;

                case ErrorCode.ProfilingSourceUnavailable:
                    notification.Caption = Resources.TaskProfilingSourceUnavailableCaption;
                    notification.Content = Resources.TaskProfilingSourceUnavailableContent;
                    notification.MessageType = MessageType.Error;
                    break;

                case ErrorCode.FileConversionFailure:
                    // Both file-import codes use the same caption as the generic Import action
                    // message and differ only in the content.
                    notification.Caption = Resources.FailedToImportFile;
                    notification.Content = Resources.FileConversionFailureContent;
                    notification.MessageType = MessageType.Error;
                    break;

                case ErrorCode.UnsupportedFileFormat:
                    notification.Caption = Resources.FailedToImportFile;
                    notification.Content = Resources.FileUnsupportedFormatContent;
                    notification.MessageType = MessageType.Error;
                    break;

                case ErrorCode.SecretaryMissingAuthor:
                    notification.Caption = Resources.SecretaryNoAuthorCaption;
                    notification.Content = Resources.SecretaryNoAuthorContent;
                    notification.MessageType = MessageType.Warning;
                    break;

                case ErrorCode.OfficeUnavailable:
                    notification.Caption = Resources.OfficeCaption;
                    notification.Content = Resources.OfficeUnavailableContent;
                    notification.MessageType = MessageType.Warning;
                    break;

                case ErrorCode.ErrorDownloadingAudio:
                    notification.Caption = Resources.ErrorDownloadingAudio;
                    notification.Content = Resources.TryAgainOrContactSystemAdministrator;
                    notification.MessageType = MessageType.Warning;
                    break;

                case ErrorCode.UserNotAuthorizedToPreviewTask:
                    // This code only gets its specific text for the Preview action. For any other
                    // action it falls back to the generic message for that action.
                    if (action == TaskAction.Preview)
                    {
                        notification.Caption = Resources.UserNotAuthorizedToPreviewTaskCaption;
                        notification.Content = Resources.UserNotAuthorizedToPreviewTaskContent;
                        notification.MessageType = MessageType.Error;
                    }
                    else
                    {
                        notification = GetActionMessage(action);
                    }

                    break;

                case ErrorCode.TaskCannotBeSplit:
                    // The four split-related codes that follow all use Error severity, each with
                    // its own caption and content.
                    notification.Caption = Resources.UnableSplitCaption;
                    notification.Content = Resources.UnableSplitTriagedTaskContent;
                    notification.MessageType = MessageType.Error;
                    break;
                case ErrorCode.TaskAwaitingSplit:
                    notification.Caption = Resources.TaskAwaitingSplitCaption;
                    notification.Content = Resources.TaskAwaitingSplitContent;
                    notification.MessageType = MessageType.Error;
                    break;
                case ErrorCode.CannotSplitVoiceOnDesignerForm:
                    notification.Caption = Resources.UnableSplitVoiceTaskOnDesignerFormCaption;
                    notification.Content = Resources.UnableSplitVoiceTaskOnDesignerFormContent;
                    notification.MessageType = MessageType.Error;
                    break;
                case ErrorCode.TaskLockedForSplit:
                    notification.Caption = Resources.TaskLockedForSplitCaption;
                    notification.Content = Resources.TaskLockedForSplitContent;
                    notification.MessageType = MessageType.Error;
                    break;

                case ErrorCode.CannotOpenTaskWithUdf:
                    // Three open-related codes share the TaskCannotBeOpened caption. The two
                    // enhanced-mode cases are warnings, while the merged-task case is an error.
                    notification.Caption = Resources.TaskCannotBeOpened;
                    notification.Content = Resources.EnhancedModeRequiredContentCustomForm;
                    notification.MessageType = MessageType.Warning;
                    break;

                case ErrorCode.CannotOpenTaskWithDeadlineManagement:
                    notification.Caption = Resources.TaskCannotBeOpened;
                    notification.Content = Resources.EnhancedModeRequiredContentDeadlineManagement;
                    notification.MessageType = MessageType.Warning;
                    break;

                case ErrorCode.CannotOpenTaskWithinAMergedTask:
                    notification.Caption = Resources.TaskCannotBeOpened;
                    notification.Content = Resources.MergedTaskCannotBeOpenedContent;
                    notification.MessageType = MessageType.Error;
                    break;

                case ErrorCode.CannotPreviewTaskWithinAMergedTask:
                    notification.Caption = Resources.UnablePreviewCaption;
                    notification.Content = Resources.MergedTaskCannotBePreviewedContent;
                    notification.MessageType = MessageType.Error;
                    break;

                case ErrorCode.CannotPreviewSplitTask:
                    // Preview refusals for merged and split tasks are errors with their own
                    // captions, unlike the generic Preview action message, which uses GenericError
                    // content.
                    notification.Caption = Resources.CannotPreviewSplitTaskCaption;
                    notification.Content = Resources.CannotPreviewSplitTaskContent;
                    notification.MessageType = MessageType.Error;
                    break;

                default:
                    // Codes without a case, such as TaskRequired and IndexRequired thrown by
                    // TaskValidation, reach this branch and get only the generic per-action
                    // message.
                    return GetActionMessage(action);
            }

            // The object returned here is whatever the matching case filled in or assigned,
            // including helper results that replaced the fresh object.
            return notification;
        }

        /// <summary>
        /// All offline messages are warnings. Actions not listed here get status-based text from
        /// SetDefaultNotificationContent.
        /// </summary>
        private static IErrorMessageContents GetOfflineMessage(Task task, TaskAction action)
        {
            var msg = new ErrorMessageContents { MessageType = MessageType.Warning };

            // For example, Unlock gives the caption TaskCantBeUnlockedCaption with the content
            // TaskUnlockOfflineCaption. That content resource has a caption-style name, but it is
            // used here as the body text.
            switch (action)
            {
                // Retry uses the same caption and content as the Retry case in GetActionMessage.
                // The only difference is the severity, which is a warning here and an error there.
                case TaskAction.Retry:
                    msg.Caption = Resources.RetryFailureCaption;
                    msg.Content = Resources.RetryFailureContent;
                    break;

                case TaskAction.Unlock:
                    msg.Caption = Resources.TaskCantBeUnlockedCaption;
                    msg.Content = Resources.TaskUnlockOfflineCaption;
                    break;

                case TaskAction.Recall:
                    msg.Caption = Resources.TaskCannotBeRecalledOfflineCaption;
                    msg.Content = Resources.TaskCannotBeRecalledOfflineContent;
                    break;

                case TaskAction.Import:
                    msg.Caption = Resources.ImportOfflineCaption;
                    msg.Content = Resources.ImportOfflineContent;
                    break;

                case TaskAction.Export:
                    msg.Caption = Resources.ExportOfflineCaption;
                    msg.Content = Resources.ExportOfflineContent;
                    break;

                case TaskAction.Preview:
                    msg.Caption = Resources.PreviewTaskUnavailableOfflineCaption;
                    msg.Content = Resources.PreviewTaskUnavailableOfflineContent;
                    break;
                case TaskAction.Split:
                    msg.Caption = Resources.SplitTaskUnavailableOfflineCaption;
                    msg.Content = Resources.SplitTaskUnavailableOfflineContent;
                    break;
                case TaskAction.Create:
                    // A failed create with no task means the task was never made. With a task
                    // present, the task's own offline state is described instead.
                    if (task == null)
                    {
                        msg.Caption = Resources.TaskCannotBeCreated;
                        msg.Content = Resources.TaskCannotBeCreatedOfflineContent;
                    }
                    else
                    {
                        // With a task present, the text depends on the task type and status, as
                        // worked out in SetDefaultNotificationContent.
                        SetDefaultNotificationContent(task, msg);
                    }

                    break;

                default:
                    // This covers Open, Lock, Update, CancelSplit and any other action not listed
                    // above. The task may be null here, and then the general offline text is used.
                    SetDefaultNotificationContent(task, msg);
                    break;
            }

            return msg;
        }

        /// <summary>
        /// Actions without a case keep a null caption, so ShowNotification shows nothing for them.
        /// </summary>
        private static IErrorMessageContents GetActionMessage(TaskAction action)
        {
            // Every case below sets a caption. Retry, Export and Split also replace the
            // GenericError content with their own text.
            var notification = new ErrorMessageContents { MessageType = MessageType.Error, Content = Resources.GenericError };

            // For example, Open keeps GenericError as the content and gets the caption
            // TaskCannotBeOpened, while Export gets both ExportFailedCaption and
            // ExportFailedContent.
            switch (action)
            {
                case TaskAction.Create:
                    notification.Caption = Resources.TaskCannotBeCreated;
                    break;

                case TaskAction.Lock:
                    notification.Caption = Resources.TaskCannotBeLocked;
                    break;

                case TaskAction.Retry:
                    notification.Caption = Resources.RetryFailureCaption;
                    notification.Content = Resources.RetryFailureContent;
                    break;

                case TaskAction.Open:
                    notification.Caption = Resources.TaskCannotBeOpened;
                    break;

                case TaskAction.Unlock:
                    notification.Caption = Resources.TaskCantBeUnlockedCaption;
                    break;

                case TaskAction.Update:
                    notification.Caption = Resources.TaskCannotBeUpdated;
                    break;

                case TaskAction.Import:
                    notification.Caption = Resources.FailedToImportFile;
                    break;

                case TaskAction.Export:
                    notification.Caption = Resources.ExportFailedCaption;
                    notification.Content = Resources.ExportFailedContent;
                    break;

                case TaskAction.Split:
                    notification.Caption = Resources.UnableSplitCaption;
                    notification.Content = Resources.UnableSplitMessage;
                    break;
                case TaskAction.Preview:
                    notification.Caption = Resources.UnablePreviewCaption;
                    break;
                case TaskAction.CancelSplit:
                    notification.Caption = Resources.UnableCancelSplitCaption;
                    break;
                case TaskAction.Recall:
                    notification.Caption = Resources.TasksCannotBeRecalledCaption;
                    break;
            }

            return notification;
        }

        /// <summary>
        /// Only InProgress, Pending, Draft and Complete get text. Any other status leaves caption
        /// and content null, so nothing is shown. Task.Status must not be null here.
        /// </summary>
        private IErrorMessageContents GetWorkflowMissingMessage(Task task)
        {
            // Information is the starting severity. Only the Draft branch keeps it, while the
            // pending or in-progress branch and the complete branch raise it to a warning.
            var msg = new ErrorMessageContents { MessageType = MessageType.Information };

            // Status.Id is read again in each else-if, so the status is compared up to three
            // times. The branches are exclusive, so at most one of them runs.
            if (task.Status.Id == PelriRo.DictationState.InProgress || task.Status.Id == PelriRo.DictationState.Pending)
            {
                // Authors (fee earners) and secretaries get different guidance for a pending task
                // whose workflow is missing.
                var isFeeEarner = _userRightService.UserHasRight(PelriRo.GroupMembershipRights.FeeEarners);
                // The right is queried on each call and not cached, so it reflects the user right
                // service at the time the message is built.
                msg.Caption = Resources.TaskCannotBeOpened;
                msg.Content = isFeeEarner ? Resources.WorkflowMissingPendingAuthorContent : Resources.WorkflowMissingPendingSecretaryContent;
                msg.MessageType = MessageType.Warning;
            }
            else if (task.Status.Id == PelriRo.DictationState.Draft)
            {
                // A draft task is the only case here with its own caption; the other two branches
                // share TaskCannotBeOpened.
                msg.Caption = Resources.WorkflowMissingDraftCaption;
                msg.Content = Resources.WorkflowMissingDraftContent;
            }
            else if (task.Status.Id == PelriRo.DictationState.Complete)
            {
                msg.Caption = Resources.TaskCannotBeOpened;
                msg.Content = Resources.WorkflowMissingCompleteContent;
                msg.MessageType = MessageType.Warning;
            }

            return msg;
        }

        /// <summary>
        /// The callback is optional and goes unchanged to whichever send method matches the
        /// severity.
        /// </summary>
        private void ShowNotification(IErrorMessageContents notification, Action<Prism.Interactivity.InteractionRequest.INotification> callback = null)
        {
            // A missing caption or content suppresses the notification entirely. Generic messages
            // for unlisted actions and unmatched statuses rely on this.
            if (string.IsNullOrEmpty(notification.Caption) || string.IsNullOrEmpty(notification.Content))
            {
                return;
            }

            // The switch has no default branch, so a severity that is not listed here also shows
            // nothing.
            switch (notification.MessageType)
            {
                // Confirmation and Success are not errors, so they are never raised from this
                // path.
                case MessageType.Confirmation:
                case MessageType.Success:
                    return;
                case MessageType.Information:
                    // Every shown message uses Resources.ClientTitle as its title, with the
                    // caption and content passed as the next two arguments.
                    _notificationDispatcher.SendInformationNotification(Resources.ClientTitle, notification.Caption, notification.Content, callback);
                    break;
                case MessageType.Warning:
                    _notificationDispatcher.SendWarningNotification(Resources.ClientTitle, notification.Caption, notification.Content, callback);
                    break;
                case MessageType.Error:
                    _notificationDispatcher.SendErrorNotification(Resources.ClientTitle, notification.Caption, notification.Content, callback);
                    break;
            }
        }

        /// <summary>
        /// This only sets the caption and content. The severity is already set by the caller, which
        /// creates the message as a warning.
        /// </summary>
        private static void SetDefaultNotificationContent(Task task, ErrorMessageContents notification)
        {
            // Here Status is accessed without a null check, unlike the next branch, so a draft
            // task with a null Status throws at this point.
            if (task != null && task.TaskType == TaskTypes.Draft && task.Status.Id != PelriRo.DictationState.Archived)
            {
                // Drafts that are not archived and all archived tasks share this caption and
                // differ only in the content.
                notification.Caption = Resources.NowTaskUnavailableOfflineCaption;
                notification.Content = Resources.NowTaskUnavailableOfflineContent;
            }
            else if (task != null && task.Status?.Id == PelriRo.DictationState.Archived)
            {
                notification.Caption = Resources.NowTaskUnavailableOfflineCaption;
                notification.Content = Resources.ArchivedTaskUnavailableOfflineContent;
            }
            else
            {
                // This is reached for a null task, for a task that is neither a draft nor
                // archived, and for a task that is not a draft and has a null Status.
                notification.Caption = Resources.TaskUnavailableOfflineCaption;
                notification.Content = Resources.TaskUnavailableOfflineContent;
            }
        }
    }
}
