/*
 * Runs a loop on a dedicated thread that raises Process, then waits up to ProcessInterval (30
 * seconds by default) before the next round. Set ends the wait early for an immediate extra round.
 * Stop clears the loop flag and wakes the wait, so the thread exits after the current round. Start
 * begins the loop and can be called only once.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace TalraLio.Client.API.Wrappers
{
    /// <summary>
    /// Wrapper for System.Threading.Thread.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ThreadWrapper : IThreadWrapper
    {
        private readonly Thread _thread;

        private bool _continue;

        private readonly AutoResetEvent _resetEvent;

        /// <inheritdoc />
        public event EventHandler Process;

        /// <inheritdoc />
        public TimeSpan ProcessInterval { get; set; }

        public ThreadWrapper()
        {
            ProcessInterval = TimeSpan.FromSeconds(30);

            _resetEvent = new AutoResetEvent(false);
            _continue = true;

            _thread = new Thread(() =>
                {
                    while (_continue)
                    {
                        Process?.Invoke(this, EventArgs.Empty);
                        // ProcessInterval is read on each wait, so a change takes effect from the
                        // next round.
                        _resetEvent.WaitOne(ProcessInterval);
                    }
                });
        }

        /// <inheritdoc />
        public void Start()
        {
            _thread.Start();
        }

        /// <inheritdoc />
        public void Stop()
        {
            _continue = false;
            _resetEvent.Set();
        }

        /// <inheritdoc />
        public void Set()
        {
            _resetEvent.Set();
        }
    }
}
