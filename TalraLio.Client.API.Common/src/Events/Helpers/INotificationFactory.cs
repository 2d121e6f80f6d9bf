/*
 * Builds a notification that runs an action when its predicate accepts a payload, optionally on a
 * task scheduler.
 */
using TalraLio.Client.API.Common.Events.Models;
using System;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Common.Events.Helpers
{
    internal interface INotificationFactory
    {
        INotification<TPayload> Create<TPayload>(Action<TPayload> action, Predicate<TPayload> predicate, TaskScheduler taskScheduler, bool maintainReference = false);
    }
}
