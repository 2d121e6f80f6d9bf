/*
 * Maps a NowError code to a prompt object for Prism's interaction requests. GetNotification starts
 * every result with the shared error title, a Warning type and the caller's callback. Its switch
 * then fills the caption and content from Resources and raises some codes to Error.
 * GetConfirmation starts from the caller's own caption and content with a Confirmation type, and
 * replaces them only for TaskChanged. Neither method throws for an unlisted code; the object is
 * returned with the values it started with.
 */
using System;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Now.Infrastructure.Properties;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace TalraLio.Now.Infrastructure.Helpers
{
    public static class NowErrorLookup
    {
        /// <summary>
        /// messageContent is read only by the two attachment cases; every other code ignores it. A
        /// code with no case returns with the title, Warning type and callback, and Caption and
        /// Content are left as DetailedNotification's defaults.
        /// </summary>
        public static INotification GetNotification(NowError errorCode, string messageContent = "", Action<INotification> callback = null)
        {
            // Warning is the starting type: cases that need Error overwrite it, and the rest keep
            // it.
            DetailedNotification notification = new DetailedNotification
            {
                Title = Resources.ErrorTitle,
                MessageType = MessageType.Warning,
                Callback = callback
            };

            switch (errorCode)
            {
                case NowError.SecretaryOffline:
                    notification.Caption = Resources.ErrorCaptionOffline;
                    notification.Content = Resources.OfflineWarning;
                    break;
                // Both attachment cases use fixed caption text, but their content is whatever
                // message the caller passed, which is empty by default.
                case NowError.SingleAttachmentError:
                    notification.Caption = Resources.ErrorAddingAttachmentInvalid;
                    notification.Content = messageContent;
                    break;
                case NowError.MultipleAttachmentsError:
                    notification.Caption = Resources.ErrroAddingAttachmentMultiple;
                    notification.Content = messageContent;
                    break;
                // Example: FatalError yields the fatal caption and message with type Error, while
                // SecretaryOffline keeps Warning.
                case NowError.FatalError:
                    notification.Caption = Resources.FatalErrorCaption;
                    notification.Content = Resources.FatalErrorMessage;
                    notification.MessageType = MessageType.Error;
                    break;
                case NowError.NoPermissionsToCreate:
                    notification.Caption = Resources.NoPermissionCaption;
                    notification.Content = Resources.NoPermissionWarning;
                    break;
                case NowError.TaskAlreadyOpen:
                    notification.Caption = Resources.TaskAlreadyOpenCaption;
                    notification.Content = Resources.TaskAlreadyOpenDescription;
                    break;
                case NowError.UnableToOpenTask:
                    notification.Caption = Resources.UnableToOpenTaskCaption;
                    notification.Content = Resources.UnableToOpenTaskDescription;
                    notification.MessageType = MessageType.Error;
                    break;
                case NowError.TitleInvalid:
                    notification.Caption = Resources.TitleInvalidTitle;
                    notification.Content = Resources.TitleInvalidContent;
                    notification.MessageType = MessageType.Error;
                    break;
                case NowError.DueByWarning:
                    notification.Caption = Resources.DueByWarningCaption;
                    notification.Content = Resources.DueByWarningDescription;
                    break;
                case NowError.DueByInvalid:
                    notification.Caption = Resources.DueByErrorCaption;
                    notification.Content = Resources.DueByErrorDescription;
                    notification.MessageType = MessageType.Error;
                    break;
                case NowError.FailedToSubmitDraft:
                    notification.Caption = Resources.FailedToSubmitDraftCaption;
                    notification.Content = Resources.FailedToSubmitDraftDescription;
                    notification.MessageType = MessageType.Error;
                    break;
                case NowError.EncoreFormDuplicateName:
                    notification.Caption = Resources.EncoreFormDuplicateName;
                    notification.Content = Resources.EncoreFormDuplicateNameDescription;
                    notification.MessageType = MessageType.Error;
                    break;
                case NowError.TaskCreateFailed:
                    notification.Caption = Resources.FailedToCreateTaskCaption;
                    notification.Content = Resources.FailedToCreateTaskDescription;
                    notification.MessageType = MessageType.Error;
                    break;
                case NowError.TaskSaveFailed:
                    notification.Caption = Resources.FailedToSaveTaskCaption;
                    notification.Content = Resources.FailedToSaveTaskDescription;
                    notification.MessageType = MessageType.Error;
                    break;
                case NowError.TaskDeleteFailed:
                    notification.Caption = Resources.FailedToDeleteTaskCaption;
                    notification.Content = Resources.FailedToDeleteTaskDescription;
                    notification.MessageType = MessageType.Error;
                    break;
                case NowError.UserDoesNotExist:
                    notification.Caption = Resources.PermissionRequiredCaption;
                    notification.Content = Resources.ContactSystemAdminContent;
                    break;
                // This case reuses the UnableToOpenTask caption, as OpenTriageInEnhancedNow does,
                // so only the content text tells these cases apart.
                case NowError.DeadlineInformationNotMatched:
                    notification.Caption = Resources.UnableToOpenTaskCaption;
                    notification.Content = Resources.UnableToLoadDeadlineManagement;
                    break;
                case NowError.SubmittedByEmpty:
                    notification.Caption = Resources.UnableToSendTaskCaption;
                    notification.Content = Resources.UnableToSendTaskDueToSubmittedByContent;
                    notification.MessageType = MessageType.Error;
                    break;
                // Warning matches the initializer's default, so this case and the next end with
                // the same type as cases that set no type.
                case NowError.MandatoryFieldMissingCantEdit:
                    notification.Caption = Resources.UnableToChangeStateFieldsMissingCaption;
                    notification.Content = Resources.UnableToChangeStateFieldsMissingContent;
                    notification.MessageType = MessageType.Warning;
                    break;
                case NowError.OpenTriageInEnhancedNow:
                    notification.Caption = Resources.UnableToOpenTaskCaption;
                    notification.Content = Resources.TriageNotInEnhancedNowContent;
                    notification.MessageType = MessageType.Warning;
                    break;                
            }

            // The single object built above is returned for every code, including codes that have
            // no case.
            return notification;
        }

        /// <summary>
        /// Unlike GetNotification, the caption and content come from the caller. Any code other
        /// than TaskChanged leaves them untouched with type Confirmation, including codes that
        /// GetNotification handles.
        /// </summary>
        public static IConfirmation GetConfirmation(NowError errorCode, string messageCaption = "", string messageContent = "", Action<INotification> callback = null)
        {
            // Assigning the callback relies on Action's contravariance, because IConfirmation extends
            // INotification. A null callback stays null.
            DetailedConfirmation notification = new DetailedConfirmation
            {
                Title = Resources.ErrorTitle,
                Caption= messageCaption,
                Content= messageContent,
                Callback = callback,
                MessageType = MessageType.Confirmation,
            };


            // Example: GetConfirmation(NowError.TaskChanged, "x", "y") discards "x" and "y" for
            // the TaskChanged resource text and switches the type from Confirmation to Warning.
            if (errorCode == NowError.TaskChanged)
            {
                notification.Caption = Resources.TaskChangedCaption;
                notification.Content = Resources.TaskChangedDescription;
                notification.MessageType = MessageType.Warning;
            }
            return notification;
        }        
    }
}
