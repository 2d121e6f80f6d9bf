// Stand-in for Serilog.Sinks.EventLog (package not served): a sink that renders each event with a
// text formatter and writes it to System.Diagnostics.EventLog under the given source.
using System;
using System.Diagnostics;
using System.IO;
using Serilog.Core;
using Serilog.Debugging;
using Serilog.Events;
using Serilog.Formatting;

namespace Serilog.Sinks.EventLog
{
    public class EventLogSink : ILogEventSink
    {
        // The event log refuses longer messages.
        private const int MaximumMessageLength = 31839;

        private readonly string _source;
        private readonly string _logName;
        private readonly string _machineName;
        private readonly ITextFormatter _textFormatter;
        private readonly IEventIdProvider _eventIdProvider;

        public EventLogSink(string source, string logName, ITextFormatter textFormatter, string machineName, IEventIdProvider eventIdProvider)
        {
            _source = source ?? throw new ArgumentNullException(nameof(source));
            _logName = string.IsNullOrEmpty(logName) ? "Application" : logName;
            _machineName = string.IsNullOrEmpty(machineName) ? "." : machineName;
            _textFormatter = textFormatter ?? throw new ArgumentNullException(nameof(textFormatter));
            _eventIdProvider = eventIdProvider;
        }

        public void Emit(LogEvent logEvent)
        {
            var writer = new StringWriter();
            _textFormatter.Format(logEvent, writer);
            var message = writer.ToString();
            if (message.Length > MaximumMessageLength)
            {
                message = message.Substring(0, MaximumMessageLength);
            }

            // The real sink falls back to a hash-based id provider; this stub writes id 0 when no
            // provider is given.
            var eventId = _eventIdProvider?.ComputeEventId(logEvent) ?? 0;

            try
            {
                using (var log = new System.Diagnostics.EventLog(_logName, _machineName, _source))
                {
                    log.WriteEntry(message, ToEntryType(logEvent.Level), eventId);
                }
            }
            catch (Exception ex)
            {
                SelfLog.WriteLine("Failed to write to the event log source {0}: {1}", _source, ex);
            }
        }

        internal static EventLogEntryType ToEntryType(LogEventLevel level)
        {
            switch (level)
            {
                case LogEventLevel.Fatal:
                case LogEventLevel.Error:
                    return EventLogEntryType.Error;
                case LogEventLevel.Warning:
                    return EventLogEntryType.Warning;
                default:
                    return EventLogEntryType.Information;
            }
        }
    }
}
