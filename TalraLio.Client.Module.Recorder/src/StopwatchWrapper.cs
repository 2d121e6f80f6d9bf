/*
 * Forwards every member to a System.Diagnostics.Stopwatch behind IStopwatchWrapper. The
 * parameterless constructor creates a fresh, stopped stopwatch.
 */
using System;
using System.Diagnostics;

namespace TalraLio.Client.Module.Recorder
{
    public class StopwatchWrapper : IStopwatchWrapper
    {
        private readonly Stopwatch _stopWatch;

        public StopwatchWrapper() : this(new Stopwatch())
        {
        }

        /// <summary>
        /// The stopwatch passed in is held by reference, so its running state and elapsed time are
        /// shared with the caller.
        /// </summary>
        public StopwatchWrapper(Stopwatch stopWatch)
        {
            _stopWatch = stopWatch;
        }

        public TimeSpan Elapsed => _stopWatch.Elapsed;

        public long ElapsedMilliseconds => _stopWatch.ElapsedMilliseconds;


        public void Start()
        {
            _stopWatch.Start();
        }

        public void Stop()
        {
            _stopWatch.Stop();
        }

        public void Reset()
        {
            _stopWatch.Reset();
        }
    }
}
