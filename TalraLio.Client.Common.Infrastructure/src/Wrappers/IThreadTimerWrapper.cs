namespace TalraLio.Client.Common.Infrastructure.Wrappers
{
    using System;
    using System.Threading;

    /// <summary>
    /// Provides an interface around the <see cref="System.Threading.Timer"/> class.
    /// </summary>
    public interface IThreadTimerWrapper : IDisposable
    {
        /// <summary>
        /// Changes the start time and the interval between method invocations for a timer.
        /// </summary>
        /// <param name="dueTime">The amount of time to delay before the invoking the callback method specified when the Timer was constructed, 
        /// in milliseconds. Specify Timeout.Infinite to prevent the timer from restarting. Specify zero to restart the timer immediately.</param>
        /// <param name="period">The time interval between invocations of the callback method specified when the Timer was constructed, 
        /// in milliseconds. Specify Timeout.Infinite to disable periodic signaling.</param>
        /// <returns>True if Change is successful, false otherwise.</returns>
        bool Change(int dueTime, int period);
    }
}
