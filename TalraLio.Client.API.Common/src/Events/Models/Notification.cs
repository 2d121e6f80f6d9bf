/*
 * Pairs a subscriber's action and filter, each held through a delegate reference, with an optional
 * task scheduler, and fires the action when the filter accepts the payload.
 */
using System;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Common.Events.Models
{
    internal class Notification<TPayload> : INotification<TPayload>
    {
        private readonly TaskScheduler _taskScheduler;
        private readonly IDelegateReference _action;
        private readonly IDelegateReference _filter;

        public Notification(IDelegateReference action, IDelegateReference filter, TaskScheduler taskScheduler)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            if (filter == null) throw new ArgumentNullException(nameof(filter));
            _action = action;
            _filter = filter;
            _taskScheduler = taskScheduler;
        }

        private bool IsAlive()
        {
            // Both delegates must still be present; if either target is null, the subscription
            // counts as dead.
            return _action.Target != null && _filter.Target != null;
        }

        //Fires the event for the given subscriber
        public bool Fire(TPayload payload, bool useTaskScheduler = false)
        {
            var actionReference = _action;
            var isValid = IsAlive();

            if (isValid)
            {
                var action = (Action<TPayload>)actionReference.Target;
                var filterReference = _filter;
                var filter = (Predicate<TPayload>)filterReference.Target;
                if (filter(payload))
                {
                    // The scheduled path needs a non-null scheduler, since Task.Start throws on
                    // null, and it returns before the action runs, so exceptions from the action
                    // don't reach the publisher; on the inline path they propagate to the caller.
                    if (useTaskScheduler)
                    {
                        var task = new Task(() => { action(payload); });
                        task.Start(_taskScheduler);

                        return isValid;
                    }
                    action(payload);
                }
            }
            // For example, a live subscriber whose filter returns false gets true here, and
            // nothing is run.
            return isValid;
        }
    }
}
