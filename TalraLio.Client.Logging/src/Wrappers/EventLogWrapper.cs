/*
 * Makes sure an event log source exists and reports the outcome as a bool: true when the source
 * already existed or was created, false when either call throws, since any exception is caught and
 * dropped.
 */
namespace TalraLio.Client.Logging.Wrappers
{
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;

    [ExcludeFromCodeCoverage]
    internal class EventLogWrapper : IEventLogWrapper
    {
        public bool CreateLogIfNecessary(string logName, string logSource)
        {
            try
            {
                if (!EventLog.SourceExists(logSource))
                {
                    // The source is tied to logName only when created here; an existing source
                    // keeps the log it already belongs to.
                    EventLog.CreateEventSource(logSource, logName);
                }

                return true;
            }
            catch
            {
                /* no-op */
            }

            return false;
        }
    }
}
