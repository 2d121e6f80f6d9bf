/*
 * Wraps the action and the predicate each in a delegate reference with the same maintainReference
 * flag, then combines them with the scheduler into one notification.
 */
using TalraLio.Client.API.Common.Events.Models;
using System;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Common.Events.Helpers
{
    internal class NotificationFactory : INotificationFactory
    {
        public INotification<TPayload> Create<TPayload>(Action<TPayload> action, Predicate<TPayload> predicate, TaskScheduler taskScheduler, bool maintainReference = false)
        {
            return new Notification<TPayload>(new DelegateReference(action, maintainReference), new DelegateReference(predicate, maintainReference), taskScheduler);
        }
    }
}
