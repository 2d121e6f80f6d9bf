/*
 * Schedules a callback to run once a given delay elapses, and returns to the caller at once
 * without awaiting it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace TalraLio.Client.Infrastructure.Helpers
{
    [ExcludeFromCodeCoverage]
    public class AsyncActionWithDelayHelper : IAsyncActionWithDelayHelper
    {
        public void PerformAsyncActionAfterDelay(TimeSpan dealy, Action action)
        {
            Task.Delay(dealy).ContinueWith(x => { action.Invoke(); });
        }
    }
}
