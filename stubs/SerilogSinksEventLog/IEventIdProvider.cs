// Stand-in for Serilog.Sinks.EventLog (package not served): the event id hook the sink asks for each event.
using Serilog.Events;

namespace Serilog.Sinks.EventLog
{
    /// <summary>
    /// Chooses the Windows event id (0 to 65535) written with one log event.
    /// </summary>
    public interface IEventIdProvider
    {
        ushort ComputeEventId(LogEvent logEvent);
    }
}
