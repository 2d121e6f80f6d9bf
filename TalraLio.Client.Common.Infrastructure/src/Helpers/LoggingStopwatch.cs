/*
 * Extends the framework Stopwatch so that starting, stopping and resetting also write a debug log
 * entry with the elapsed time, the raw tick count and a caller message. The logger is taken from
 * the session when the object is constructed. The explicit interface members forward to the base
 * Stopwatch, so the type can also be used through ILoggingStopwatch.
 */
using System;
using System.Diagnostics;
using TalraLio.Client.API;
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class LoggingStopwatch : System.Diagnostics.Stopwatch, ILoggingStopwatch
    {
        private readonly ILoggerService _logger;

        public LoggingStopwatch(ISession session)
        {
            _logger = session.GetService<ILoggerService>();
        }

        public void LogTime(string message)
        {
            _logger.Debug(
                $"Timing Logged{Environment.NewLine}{Environment.NewLine}Time: {Elapsed:g}{Environment.NewLine}Ticks {ElapsedTicks}{Environment.NewLine}Message: {message}");
        }

        public void LoggedStart(string message)
        {
            // Start is skipped when the stopwatch is already running, so the current timing
            // carries on; the entry is logged either way.
            if (IsRunning == false)
            {
                Start();
            }
            _logger.Debug(
                $"Timing Started{Environment.NewLine}{Environment.NewLine}Time: {Elapsed:g}{Environment.NewLine}Ticks {ElapsedTicks}{Environment.NewLine}Message: {message}");
        }

        public void LoggedStop(string message)
        {
            if (IsRunning)
            {
                Stop();
            }
            _logger.Debug(
                $"Timing Stopped{Environment.NewLine}{Environment.NewLine}Time: {Elapsed:g}{Environment.NewLine}Ticks {ElapsedTicks}{Environment.NewLine}Message: {message}");
        }

        public void StopLogAndReset(string message)
        {
            if (IsRunning)
            {
                Stop();
            }
            // The entry is written before Reset, so it records the total time accumulated; after
            // Reset the elapsed values read zero.
            _logger.Debug(
                $"Timing Reset{Environment.NewLine}{Environment.NewLine}Time: {Elapsed:g}{Environment.NewLine}Ticks {ElapsedTicks}{Environment.NewLine}Message: {message}");
            Reset();
        }

        #region Explicit Member Implementations

        /// <summary>
        /// These members only forward to the inherited Stopwatch members.
        /// </summary>
        void ILoggingStopwatch.Start()
        {
            Start();
        }

        void ILoggingStopwatch.Stop()
        {
            Stop();
        }

        void ILoggingStopwatch.Reset()
        {
            Reset();
        }

        void ILoggingStopwatch.Restart()
        {
            Restart();
        }

        bool ILoggingStopwatch.IsRunning => IsRunning;

        TimeSpan ILoggingStopwatch.Elapsed => Elapsed;

        long ILoggingStopwatch.ElapsedMilliseconds => ElapsedMilliseconds;

        long ILoggingStopwatch.ElapsedTicks => ElapsedTicks;

        #endregion
    }
}
