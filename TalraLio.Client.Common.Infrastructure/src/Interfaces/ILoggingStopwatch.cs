/*
 * Declares a stopwatch contract whose last eight members share names and types with
 * System.Diagnostics.Stopwatch, plus four methods that each take a message string.
 */
namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    /// <summary>
    /// An interface for the logging stopwatch
    /// </summary>
    public interface ILoggingStopwatch
    {
        void StopLogAndReset(string message);

        void LogTime(string message);

        void LoggedStart(string message);

        void LoggedStop(string message);

        void Start();

        void Stop();

        void Reset();

        void Restart();

        bool IsRunning { get; }

        /// <summary>
        /// Elapsed is a TimeSpan, while the two long properties below give the same span as
        /// milliseconds and as ticks.
        /// </summary>
        System.TimeSpan Elapsed { get; }

        long ElapsedMilliseconds { get; }

        long ElapsedTicks { get; }
    }
}
