/*
 * Picks the Windows event log id for each Serilog event: a "BhEventId" property that parses wins,
 * otherwise the id given at construction is used.
 */
using Serilog.Events;
using Serilog.Sinks.EventLog;

namespace TalraLio.Client.Logging
{
    internal class CustomEventIdProvider : IEventIdProvider
    {
        private readonly ushort _defaultEventId;

        internal CustomEventIdProvider(ushort defaultEventId)
        {
            _defaultEventId = defaultEventId;
        }

        public ushort ComputeEventId(LogEvent logEvent)
        {
            if (logEvent.Properties.TryGetValue("BhEventId", out var eventId))
            {
                var eventIdValue = eventId.ToString();
                // The rendered value must parse as 0–65535, so 42 gives 42, while -1 or 70000 fall
                // back to the default.
                if (ushort.TryParse(eventIdValue, out var correctedEventId))
                {
                    return correctedEventId;
                }
            }

            return _defaultEventId;
        }
    }
}
