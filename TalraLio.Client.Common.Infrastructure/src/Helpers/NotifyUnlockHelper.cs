/*
 * Watches batches of updated tasks for the task currently open, and raises one warning
 * notification when that task has been unlocked or locked by another user. The notification is
 * raised on the UI dispatcher. The _notifyUnlock flag keeps at most one notification pending. It
 * is cleared when a notification is scheduled and set again only when the user's response arrives
 * through the notification callback, which is then passed on to the caller's callback.
 * ShouldShowUnlockNotification and IsUserAuthorAndTaskComplete make the decision by comparing the
 * updated task with the session's user id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Common.Infrastructure.Properties;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Model = TalraLio.Client.API.Model;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class NotifyUnlockHelper : INotifyUnlockHelper
    {
        private readonly ISession _session;
        private readonly INotificationService _notificationService;
        private readonly IApplicationDispatcherWrapper _dispatcher;
        /// <summary>
        /// Starts true, and stays false from the moment a notification is scheduled until the user
        /// answers it, so repeated task updates in between do not stack up notifications.
        /// </summary>
        private bool _notifyUnlock = true;

        public NotifyUnlockHelper(ISession session, INotificationService notificationService,
            IApplicationDispatcherWrapper dispatcher)
        {
            _session = session;
            _notificationService = notificationService;
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Only acts when the caller last saw the task as locked (currentlyLockedBy has a value);
        /// updates for any other task id in the batch are ignored.
        /// </summary>
        public void OnTasksUpdated(Guid currentTaskId, Guid? currentlyLockedBy, Guid? currentStatus, IList<Model.Task> tasksUpdated,
            Action<INotification> callback)
        {
            if (currentlyLockedBy.HasValue)
            {
                // SingleOrDefault throws if the batch holds the same task id more than once; no
                // match means nothing happens.
                var updatedTask = tasksUpdated.SingleOrDefault(t => t.Id == currentTaskId);
                if (updatedTask != null && _notifyUnlock && ShouldShowUnlockNotification(currentStatus, updatedTask))
                {
                    // The flag is cleared before dispatching, so an update that arrives before the
                    // dispatcher runs the lambda cannot queue a second notification.
                    _notifyUnlock = false;
                    _dispatcher.BeginInvoke(() => { ShowUnlockNotification(callback); });
                }
            }
        }

        /// <summary>
        /// Missing status or Draft never notifies; no current lock notifies; a lock by another user
        /// notifies unless the session user authored the task and the caller's status was Complete;
        /// a lock by the session user does not notify.
        /// </summary>
        private bool ShouldShowUnlockNotification(Guid? currentStatus, Model.Task updatedTask)
        {
            if (updatedTask.Status == null || updatedTask.Status.Id == PelriRo.DictationState.Draft)
            {
                return false;
            }

            if (updatedTask.LockedBy == null)
            {
                return true;
            }

            if (updatedTask.LockedBy != _session.UserId &&
                !IsUserAuthorAndTaskComplete(currentStatus, updatedTask))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only when the session user is the task's author and the caller's status is
        /// Complete; a null currentStatus gives false.
        /// </summary>
        private bool IsUserAuthorAndTaskComplete(Guid? currentStatus, Model.Task updatedTask)
        {
            return updatedTask.Author == _session.UserId && currentStatus.HasValue &&
                   currentStatus.Value == PelriRo.DictationState.Complete;
        }

        private void ShowUnlockNotification(Action<INotification> callback)
        {
            _notificationService.RaiseNotification(new DetailedNotification
            {
                Title = Resources.ClientTitle,
                Caption = Resources.UnlockNotificationCaption,
                Content = Resources.UnlockNotification,
                MessageType = MessageType.Warning,
                Callback = n =>
                {
                    // Re-arms notifications before the caller's callback runs, so the next unlock
                    // can be reported even if that callback throws.
                    _notifyUnlock = true;
                    callback.Invoke(n);
                }
            });
        }
    }
}
