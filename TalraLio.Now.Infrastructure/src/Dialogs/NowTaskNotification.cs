/*
 * Turns task-service events into toast notification requests published on the Prism event
 * aggregator, and triggers housekeeping for some task outcomes. The constructor subscribes to the
 * task service's commit, update-error and attachment-error events; every handler and
 * RaiseNotification return silently while NotificationsOff is true. Since the flag starts true,
 * nothing is shown until a caller turns notifications on. All toasts share one pack-URI image and
 * go through RequestToastNotification, which only publishes a ToastNotificationRequestEvent.
 */
using System;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Now.Infrastructure.Events;
using Core = TalraLio.Core;

namespace TalraLio.Now.Infrastructure.Dialogs
{
    public class NowTaskNotification : INowTaskNotification
    {
        private readonly Microsoft.Practices.Prism.PubSubEvents.IEventAggregator _eventAggregator;
        private const string NowImageSource = "pack://application:,,,/TalraLio.Now.Infrastructure;component/Resources/b-white.png";
        private readonly ITaskService _taskService;

        public NowTaskNotification(ISession session, Microsoft.Practices.Prism.PubSubEvents.IEventAggregator eventAggregator)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }

            // Set before subscribing, so events raised before a caller enables notifications
            // produce no toast.
            NotificationsOff = true;
            _eventAggregator = eventAggregator;
            _taskService = session.GetService<ITaskService>();

            // The handlers stay attached for the lifetime of the task service; the class never
            // detaches them.
            _taskService.TaskUpdateErrors += OnTaskUpdateErrors;
            _taskService.TaskCommitted += OnTaskCommit;
            _taskService.AttachmentUploadErrors += OnAttachmentError;
        }

        public bool NotificationsOff { get; set; }

        private void OnTaskCommit(object sender, TaskEventArgument task)
        {
            // Commits of deleted or draft tasks produce neither a toast nor housekeeping.
            if (NotificationsOff || task.State == TalraLio.NetCommon.PelriRo.DictationState.Deleted || task.State == TalraLio.NetCommon.PelriRo.DictationState.Draft)
            {
                return;
            }

            // The title passes through TruncateString with a limit of 30 before being placed in
            // the message.
            RequestToastNotification(
                NotificationType.Success,
                TalraLio.Now.Infrastructure.Properties.Resources.NotificationTaskSentTitle,
                string.Format(TalraLio.Now.Infrastructure.Properties.Resources.NotificationTaskSentText,
                    NotificationFormatHelper.TruncateString(task.TaskTitle, 30)), NowImageSource);

            // Housekeeping for the committed task is requested only after the success toast is
            // published.
            _eventAggregator.GetEvent<TriggerHousekeepingEvent>().Publish(new TriggerHousekeepingEventArgs(task.TaskId));
        }

        private void OnTaskUpdateErrors(object sender, TaskErrorEventArgument args)
        {
            if (NotificationsOff)
            {
                return;
            }

            // A communications outage is shown as a warning and returns early, so it skips the
            // housekeeping request that other update errors trigger.
            if (args.ErrorCode == Core.ErrorCode.CommsDown)
            {
                RequestToastNotification(
                    NotificationType.Warning,
                    TalraLio.Now.Infrastructure.Properties.Resources.NotificationOfflineTitle,
                    string.Format(TalraLio.Now.Infrastructure.Properties.Resources.NotificationOfflineText, args.TaskTitle), NowImageSource);
                return;
            }
            else
            {
                RequestToastNotification(
                    NotificationType.Error,
                    TalraLio.Now.Infrastructure.Properties.Resources.NotificationErrorTitle,
                    string.Format(TalraLio.Now.Infrastructure.Properties.Resources.NotificationErrorText, args.TaskTitle), NowImageSource);
            }

            _eventAggregator.GetEvent<TriggerHousekeepingEvent>().Publish(new TriggerHousekeepingEventArgs(args.TaskId));
        }

        private void OnAttachmentError(object sender, AttachmentErrorEventArgument argument)
        {
            if (NotificationsOff)
            {
                return;
            }

            string body;
            // Picks the message body from the error code; unlisted codes get the generic text.
            switch (argument.ErrorCode)
            {
                case Core.ErrorCode.CommsDown:
                    body = TalraLio.Now.Infrastructure.Properties.Resources.ErrorServerUnavailable;
                    break;
                case Core.ErrorCode.FileReadFailed:
                    body = TalraLio.Now.Infrastructure.Properties.Resources.ErrorCannotOpenFile;
                    break;
                case Core.ErrorCode.FileNotFound:
                    body = TalraLio.Now.Infrastructure.Properties.Resources.ErrorCannotReadFile;
                    break;
                case Core.ErrorCode.InvalidFileType:
                    // Only the extension is shown, e.g. "report.xyz" yields ".xyz"; a name without
                    // an extension yields an empty string.
                    body = string.Format(TalraLio.Now.Infrastructure.Properties.Resources.ErrorAuxFileTypeNotAllowed, System.IO.Path.GetExtension(argument.FileName));
                    break;
                default:
                    body = TalraLio.Now.Infrastructure.Properties.Resources.ErrorGeneric;
                    break;
            }

            // The body is inserted into the preamble after the file name; attachment errors never
            // trigger housekeeping.
            RequestToastNotification(NotificationType.Error, TalraLio.Now.Infrastructure.Properties.Resources.ErrorAttachmentUploadFailed, string.Format(TalraLio.Now.Infrastructure.Properties.Resources.ErrorAttachmentUploadFailedPreamble, argument.FileName, body), NowImageSource);
        }

        public void RaiseNotification(NotificationType type, string title, string body)
        {
            if (NotificationsOff)
            {
                return;
            }

            RequestToastNotification(type, title, body, NowImageSource);
        }

        private void RequestToastNotification(NotificationType notificationType, string notificationTitle, string notificationText, string imageSource)
        {
            _eventAggregator.GetEvent<ToastNotificationRequestEvent>().Publish(new ToastNotificationRequestEventArgs(notificationType, notificationTitle, notificationText, imageSource));
        }
    }
}
