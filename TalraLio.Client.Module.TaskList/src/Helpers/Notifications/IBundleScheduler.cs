using System;

namespace TalraLio.Client.Module.TaskList.Helpers.Notifications
{
    /// <summary>
    /// Debounces notifications: only the latest scheduled action runs once the delay passes.
    /// </summary>
    public interface IBundleScheduler
    {
        /// <summary>
        /// Set the time in the future that the action will be executed
        /// Subsequent calls will reset thattime and store the last action as the one that will be executed after the delay
        /// </summary>
        /// <param name="dispatchAction">A function which receives a state object. This is the action that will be executed after a delay</param>
        void ScheduleAction(Action<object> dispatchAction);

        /// <summary>
        /// Reset the timer to a fixed number of seconds in the future
        /// </summary>
        void ResetTimer();

        /// <summary>
        /// Stop the timer, useful if you are disposing the parent
        /// </summary>
        void StopTimer();
    }
}
