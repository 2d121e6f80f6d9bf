/*
 * Waits for a duration, reporting the remaining time as it goes, until it is cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Common.Utility
{
    internal interface ICountdownTimer
    {
        Task WaitAsync(TimeSpan duration, CountdownProgressReporter reportProgress, CancellationToken cancellationToken);
    }
}
