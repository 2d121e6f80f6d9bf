/*
 * Stopwatch-shaped interface, so elapsed timing can come from something other than
 * System.Diagnostics.Stopwatch.
 */
using System;

namespace TalraLio.Client.Module.Recorder
{
    public interface IStopwatchWrapper
    {
        TimeSpan Elapsed { get; }

        long ElapsedMilliseconds { get; }

        void Start();

        void Stop();

        void Reset();
    }
}
