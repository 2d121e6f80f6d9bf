// Stand-in for Serilog.Sinks.EventLog (package not served): WriteTo.EventLog(...) as the callers use it.
using System;
using Serilog.Configuration;
using Serilog.Events;
using Serilog.Formatting.Display;
using Serilog.Sinks.EventLog;

namespace Serilog
{
    public static class LoggerConfigurationEventLogExtensions
    {
        private const string DefaultOutputTemplate = "{Message}{NewLine}{Exception}";

        public static LoggerConfiguration EventLog(
            this LoggerSinkConfiguration loggerConfiguration,
            string source,
            string logName = null,
            string machineName = ".",
            string outputTemplate = DefaultOutputTemplate,
            IFormatProvider formatProvider = null,
            LogEventLevel restrictedToMinimumLevel = LevelAlias.Minimum,
            IEventIdProvider eventIdProvider = null)
        {
            if (loggerConfiguration == null) throw new ArgumentNullException(nameof(loggerConfiguration));
            var formatter = new MessageTemplateTextFormatter(outputTemplate ?? DefaultOutputTemplate, formatProvider);
            // Unlike the real extension, this stub has no manageEventSource option, so the sink
            // never registers a missing event source.
            return loggerConfiguration.Sink(new EventLogSink(source, logName, formatter, machineName, eventIdProvider), restrictedToMinimumLevel);
        }
    }
}
