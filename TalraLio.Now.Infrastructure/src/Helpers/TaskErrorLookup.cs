/*
 * Maps a TaskError code to a Prism interaction object that is ready to show: GetNotification
 * returns a DetailedNotification and GetConfirmation returns a DetailedConfirmation, both titled
 * with the shared error title resource. Each call builds a new object, so a caller can change the
 * result without affecting later calls. Captions and content come from the Resources class, except
 * where a caller-supplied string is passed through. The class keeps no state between calls, and
 * the two methods do not call each other.
 */
namespace TalraLio.Now.Infrastructure.Helpers
{
    using TalraLio.Client.Common.Infrastructure.Interaction.Models;
    using TalraLio.Now.Infrastructure.Properties;
    using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
    using System;

    /// <summary>
    /// Has no fields; every call works only from its arguments and the Resources class.
    /// </summary>
    public static class TaskErrorLookup
    {
        /// <summary>
        /// Starts from an Error-level notification and lets the matching case fill in caption and
        /// content, raising the level to Fatal for the more serious codes. The callback is stored
        /// as given, null included, and is not invoked here. Only the two attachment cases read
        /// messageContent, so text passed with, say, TaskError.DueByWarning has no effect.
        /// </summary>
        public static INotification GetNotification(TaskError errorCode, string messageContent = "", Action<INotification> callback = null)
        {
            // Title and Callback are set once here and no case changes them; MessageType is only a
            // default that some cases override.
            var notification = new DetailedNotification
            {
                Title = Resources.ErrorTitle,
                MessageType = MessageType.Error,
                Callback = callback
            };

            switch (errorCode)
            {
                // Being offline keeps the Error level and uses fixed resource text for both
                // caption and content.
                case TaskError.SecretaryOffline:
                    {
                        notification.Caption = Resources.ErrorCaptionOffline;
                        notification.Content = Resources.OfflineWarning;

                        break;
                    }

                // The two attachment cases are the only ones whose Content comes from the caller;
                // with the default argument the result shows a resource caption over an empty
                // string.
                case TaskError.SingleAttachmentError:
                    {
                        notification.Caption = Resources.ErrorAddingAttachmentInvalid;
                        notification.Content = messageContent;

                        break;
                    }

                // Differs from the single-attachment case only in its caption, so callers choose
                // the code according to how many attachments failed.
                case TaskError.MultipleAttachmentsError:
                    {
                        notification.Caption = Resources.ErrroAddingAttachmentMultiple;
                        notification.Content = messageContent;

                        break;
                    }

                case TaskError.FatalError:
                    {
                        notification.Caption = Resources.FatalErrorCaption;
                        notification.Content = Resources.FatalErrorMessage;

                        // Fatal cases follow one pattern: set caption and content, then replace
                        // the Error level assigned at construction.
                        notification.MessageType = MessageType.Fatal;

                        break;
                    }

                case TaskError.NoPermissionsToCreate:
                    {
                        notification.Caption = Resources.NoPermissionCaption;
                        notification.Content = Resources.NoPermissionWarning;

                        break;
                    }

                case TaskError.UnableToOpenTask:
                    {
                        notification.Caption = Resources.UnableToOpenTaskCaption;
                        notification.Content = Resources.UnableToOpenTaskDescription;

                        notification.MessageType = MessageType.Fatal;

                        break;
                    }

                case TaskError.TitleInvalid:
                    {
                        notification.Caption = Resources.TitleInvalidTitle;
                        notification.Content = Resources.TitleInvalidContent;

                        notification.MessageType = MessageType.Fatal;

                        break;
                    }

                // The due-date warning stays at Error, whereas DueByInvalid below becomes Fatal.
                case TaskError.DueByWarning:
                    {
                        notification.Caption = Resources.DueByWarningCaption;
                        notification.Content = Resources.DueByWarningDescription;

                        break;
                    }

                case TaskError.DueByInvalid:
                    {
                        notification.Caption = Resources.DueByErrorCaption;
                        notification.Content = Resources.DueByErrorDescription;

                        notification.MessageType = MessageType.Fatal;

                        break;
                    }

                case TaskError.FailedToSubmitDraft:
                    {
                        notification.Caption = Resources.FailedToSubmitDraftCaption;
                        notification.Content = Resources.FailedToSubmitDraftDescription;

                        notification.MessageType = MessageType.Fatal;

                        break;
                    }

                case TaskError.FormTemplateDuplicateName:
                    {
                        notification.Caption = Resources.EncoreFormDuplicateName;
                        notification.Content = Resources.EncoreFormDuplicateNameDescription;

                        notification.MessageType = MessageType.Fatal;

                        break;
                    }

                case TaskError.TaskCreateFailed:
                    {
                        notification.Caption = Resources.FailedToCreateTaskCaption;
                        notification.Content = Resources.FailedToCreateTaskDescription;

                        notification.MessageType = MessageType.Fatal;

                        break;
                    }

                case TaskError.TaskSaveFailed:
                    {
                        notification.Caption = Resources.FailedToSaveTaskCaption;
                        notification.Content = Resources.FailedToSaveTaskDescription;

                        notification.MessageType = MessageType.Fatal;

                        break;
                    }

                case TaskError.TaskDeleteFailed:
                    {
                        notification.Caption = Resources.FailedToDeleteTaskCaption;
                        notification.Content = Resources.FailedToDeleteTaskDescription;

                        notification.MessageType = MessageType.Fatal;

                        break;
                    }

                // Reported as a permission problem that advises contacting an administrator, at
                // Error level.
                case TaskError.UserDoesNotExist:
                    {
                        notification.Caption = Resources.PermissionRequiredCaption;
                        notification.Content = Resources.ContactSystemAdminContent;

                        break;
                    }

                // Shares its caption with UnableToOpenTask but keeps the Error level and has its
                // own deadline-specific content.
                case TaskError.DeadlineInformationNotMatched:
                    {
                        notification.Caption = Resources.UnableToOpenTaskCaption;
                        notification.Content = Resources.UnableToLoadDeadlineManagement;

                        break;
                    }

                case TaskError.SubmittedByEmpty:
                    {
                        notification.Caption = Resources.UnableToSendTaskCaption;
                        notification.Content = Resources.UnableToSendTaskDueToSubmittedByContent;

                        notification.MessageType = MessageType.Fatal;

                        break;
                    }

                case TaskError.MandatoryFieldMissingCantEdit:
                    {
                        notification.Caption = Resources.UnableToChangeStateFieldsMissingCaption;
                        notification.Content = Resources.UnableToChangeStateFieldsMissingContent;

                        // Assigns the level the object already has, so this code ends at Error
                        // just like the cases that leave MessageType alone.
                        notification.MessageType = MessageType.Error;

                        break;
                    }

                // PreviewTriage and UnableToPreviewTask share a caption and the Fatal level; only
                // the content differs.
                case TaskError.PreviewTriage:
                    {
                        notification.Caption = Resources.UnableToPreviewTaskCaption;
                        notification.Content = Resources.TriageUnableToPreviewDescription;

                        notification.MessageType = MessageType.Fatal;

                        break;
                    }

                case TaskError.UnableToPreviewTask:
                    {
                        notification.Caption = Resources.UnableToPreviewTaskCaption;
                        notification.Content = Resources.UnableToPreviewTaskDescription;

                        notification.MessageType = MessageType.Fatal;

                        break;
                    }

                // Codes not listed above, TaskChanged included, land here: the result keeps the
                // error title and the Error level, Caption and Content stay as
                // DetailedNotification initialises them, and messageContent is not used.
                default:
                    break;
            }

            return notification;
        }

        /// <summary>
        /// Builds a Question-level confirmation whose caption and content are the caller's strings,
        /// with empty strings by default. Only TaskChanged alters that result; every other code
        /// yields the same confirmation for the same arguments.
        /// </summary>
        public static IConfirmation GetConfirmation(TaskError errorCode, string messageCaption = "", string messageContent = "", Action<INotification> callback = null)
        {
            // Assigning the callback relies on Action being contravariant in its parameter. Prism's
            // IConfirmation extends INotification, so a handler written for INotification can be
            // passed where an IConfirmation handler is expected. When the caller passes no
            // callback, null is passed through unchanged.
            var confirmation = new DetailedConfirmation
            {
                Title = Resources.ErrorTitle,
                Caption = messageCaption,
                Content = messageContent,
                Callback = callback,
                MessageType = MessageType.Question
            };

            // For TaskChanged the caller's caption and content are discarded in favour of resource
            // text, even when they are not empty.
            if (errorCode == TaskError.TaskChanged)
            {
                confirmation.Caption = Resources.TaskChangedCaption;
                confirmation.Content = Resources.TaskChangedDescription;

                // The level changes from Question to Error for this code, while the title and
                // callback stay as set above.
                confirmation.MessageType = MessageType.Error;
            }

            // Returned through the IConfirmation interface, so callers see only that interface's
            // members unless they cast.
            return confirmation;
        }
    }
}
