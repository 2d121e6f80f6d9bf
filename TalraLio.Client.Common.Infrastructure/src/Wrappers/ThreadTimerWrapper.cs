/*
 * Each wrapper owns one System.Threading.Timer. The timer is created with infinite due time and
 * period, so its callback does not fire until Change sets real values. The factory only constructs
 * the wrapper.
 */
using System;
using System.Threading;

namespace TalraLio.Client.Common.Infrastructure.Wrappers
{
    /// <summary>
    /// IThreadTimerWrapper over a System.Threading.Timer. Made stopped: Change starts it.
    /// </summary>
    public class ThreadTimerWrapper : IThreadTimerWrapper
    {
        private readonly Timer _timer;

        public ThreadTimerWrapper(TimerCallback callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            // The state object is null, so the callback always receives null as its argument.
            _timer = new Timer(callback, null, Timeout.Infinite, Timeout.Infinite);
        }

        public bool Change(int dueTime, int period)
        {
            // For example, Change(500, Timeout.Infinite) fires once after 500 ms, and Change(0,
            // 1000) fires at once and then every second.
            return _timer.Change(dueTime, period);
        }

        public void Dispose()
        {
            // After disposal, calling Change throws ObjectDisposedException.
            _timer.Dispose();
        }
    }

    /// <summary>
    /// Makes ThreadTimerWrappers.
    /// </summary>
    public class ThreadTimerWrapperFactory : IThreadTimerWrapperFactory
    {
        public IThreadTimerWrapper Create(TimerCallback callback)
        {
            return new ThreadTimerWrapper(callback);
        }
    }
}
