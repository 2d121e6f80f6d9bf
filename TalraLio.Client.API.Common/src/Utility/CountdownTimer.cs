/*
 * Waits asynchronously for a duration and reports the remaining time, rounded up to whole seconds,
 * each time that rounded value changes. Each pass of the loop reads the clock, checks for
 * cancellation and then sleeps for at most 100 ms. Both the clock and the delay function can be
 * passed in through the internal constructor.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Common.Utility;

public sealed class CountdownTimer : ICountdownTimer
{
    private readonly Func<TimeSpan> _getTimestamp;
    private readonly Func<TimeSpan, CancellationToken, Task> _delayAsync;
    private static readonly TimeSpan UpdateInterval = TimeSpan.FromMilliseconds(100);

    /// <summary>
    /// Converts Stopwatch ticks to TimeSpan ticks using the timer frequency, so the clock is
    /// monotonic and ignores changes to the wall clock.
    /// </summary>
    public CountdownTimer()
        : this(() => TimeSpan.FromTicks((long)(Stopwatch.GetTimestamp() * ((double)TimeSpan.TicksPerSecond / Stopwatch.Frequency))), Task.Delay)
    {
    }

    internal CountdownTimer(
        Func<TimeSpan> timestampGetter,
        Func<TimeSpan, CancellationToken, Task> delayAsync)
    {
        _getTimestamp = timestampGetter ?? throw new ArgumentNullException(nameof(timestampGetter));
        _delayAsync = delayAsync ?? throw new ArgumentNullException(nameof(delayAsync));
    }

    public async Task WaitAsync(TimeSpan duration, CountdownProgressReporter reportProgress, CancellationToken cancellationToken)
    {
        if (duration < TimeSpan.Zero) throw new ArgumentException("Duration has to have a positive value.", nameof(duration));
        if (reportProgress == null) throw new ArgumentNullException(nameof(reportProgress));

        TimeSpan deadline = _getTimestamp() + duration;

        TimeSpan? lastReportedRemainingTime = null;

        while (true)
        {
            TimeSpan remaining = deadline - _getTimestamp();

            // A zero duration returns without any report, and because this check comes before
            // cancellation, a wait that has already expired completes even when cancelled.
            if (remaining <= TimeSpan.Zero) break;

            cancellationToken.ThrowIfCancellationRequested();

            // Rounds up, so 2.3 s left is reported as 3 s and 0.05 s left is reported as 1 s.
            remaining = TimeSpan.FromSeconds(Math.Ceiling(remaining.TotalSeconds));

            if (!lastReportedRemainingTime.HasValue || lastReportedRemainingTime != remaining)
            {
                lastReportedRemainingTime = remaining;
                reportProgress(remaining);
            }

            TimeSpan wait = remaining < UpdateInterval ? remaining : UpdateInterval;

            await _delayAsync(wait, cancellationToken);
        }
    }
}
