/*
 * Runs a given action asynchronously once a given delay has passed.
 */
using System;

namespace TalraLio.Client.Infrastructure.Helpers
{
    public interface IAsyncActionWithDelayHelper
    {
        void PerformAsyncActionAfterDelay(TimeSpan delay, Action action);
    }
}
