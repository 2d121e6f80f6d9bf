/*
 * Implements the legacy ICalriNor surface on top of an ILogger. Each call resolves a logger tagged
 * with the calling type and forwards the message at the matching level. Overloads that take an
 * event id use the id-taking ILogger methods, and the others get the logger's default id. The Guid
 * overloads add an ActivityId property. LogLevel is derived by probing which levels the wrapped
 * logger has enabled, and both property setters throw.
 */
using System;
using System.Diagnostics;
using TalraLio.Logging;

namespace TalraLio.Client.Logging
{
    /// <summary>
    /// Maps the older ICalriNor calls onto ILogger. Source arguments are ignored. The Force
    /// variants log exactly like the plain ones, so the minimum level still filters them.
    /// </summary>
    internal class LegacyEventLogAdapter : ICalriNor
    {
        private readonly ILogger _logger;

        internal LegacyEventLogAdapter(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// NoInlining keeps GetLogger in its own stack frame: frame 0 is GetLogger, frame 1 the
        /// adapter method and frame 2 its caller. Inlining would shift these counts.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ILogger GetLogger(Tuple<string, object> property = null)
        {
            var sourceType = new StackFrame(2).GetMethod().ReflectedType;
            // When the caller's type name contains "CalriNor", one more frame is skipped to
            // reach the code that called that type.
            if (sourceType != null && sourceType.Name.Contains("CalriNor"))
            {
                sourceType = new StackFrame(3).GetMethod().ReflectedType; // This will get the proper type.
            }

            // ForContext(Type) sets SourceContext to the resolved type, which the text template
            // prints in brackets.
            var logger = _logger.ForContext(sourceType);
            if (property != null)
            {
                // Adds exactly one named property, such as ("ActivityId", guid), on top of the
                // source context.
                logger = logger.ForContext(property.Item1, property.Item2);
            }

            return logger;
        }

        public void ForceLogInfo(string message)
        {
            GetLogger().Information(message);
        }

        public void ForceLogInfo(string message, string source)
        {
            GetLogger().Information(message);
        }

        public void ForceLogInfo(string message, int eventId)
        {
            // The id goes to the id-taking overload, whereas the overloads without an id fall back
            // to the logger's default id.
            GetLogger().Information(eventId, message);
        }

        public void LogInfo(string message)
        {
            GetLogger().Information(message);
        }

        public void LogInfo(string message, string source)
        {
            GetLogger().Information(message);
        }

        public void LogInfo(string message, int eventId)
        {
            GetLogger().Information(eventId, message);
        }

        public void LogInfo(string message, Guid activityId)
        {
            // Only the Guid overloads attach ActivityId, and they do it through GetLogger's
            // optional property.
            GetLogger(new Tuple<string, object>("ActivityId", activityId)).Information(message);
        }

        public void ForceLogWarning(string message)
        {
            GetLogger().Warning(message);
        }

        public void ForceLogWarning(string message, string source)
        {
            GetLogger().Warning(message);
        }

        public void LogWarning(string message)
        {
            GetLogger().Warning(message);
        }

        public void LogWarning(string message, string source)
        {
            GetLogger().Warning(message);
        }

        public void LogWarning(string message, int eventId)
        {
            GetLogger().Warning(eventId, message);
        }

        public void LogWarning(string message, Guid activityId)
        {
            GetLogger(new Tuple<string, object>("ActivityId", activityId)).Warning(message);
        }

        public void LogError(string message)
        {
            GetLogger().Error(message);
        }

        public void LogError(string message, string source)
        {
            GetLogger().Error(message);
        }

        public void LogError(string message, int eventId)
        {
            GetLogger().Error(eventId, message);
        }

        public void LogError(string message, string source, int eventId)
        {
            GetLogger().Error(eventId, message);
        }

        public void LogError(string message, Guid activityId)
        {
            GetLogger(new Tuple<string, object>("ActivityId", activityId)).Error(message);
        }

        public void LogException(Exception error)
        {
            // The exception message becomes the message template, so braces inside it are parsed
            // as placeholders rather than printed literally.
            GetLogger().Error(error, error.Message);
        }

        public void LogException(Exception error, string source)
        {
            GetLogger().Error(error, error.Message);
        }

        public void LogException(Exception error, int eventId)
        {
            GetLogger().Error(eventId, error, error.Message);
        }

        public void LogException(Exception error, string source, int eventId)
        {
            GetLogger().Error(eventId, error, error.Message);
        }

        public LogLevel LogLevel
        {
            get => GetLogLevel(_logger);
            // Always throws; the level is fixed by the underlying logger's configuration.
            set => throw new NotSupportedException("The adapter does not support setting the LogLevel property, use the underlying ILogger.");
        }

        public string LogSource
        {
            // For a Logger built without event logging, this is null.
            get => _logger.EventLogSource;
            set => throw new NotSupportedException("The adapter does not support setting the LogSource property, use the underlying ILogger.");
        }

        /// <summary>
        /// Comes from CalriNor's static default, not from _logger.
        /// </summary>
        public TraceSource TraceSource => CalriNor.DefaultTrace;

        /// <summary>
        /// Probes from most to least verbose. With a Warning minimum, Information is disabled and
        /// Warning is enabled, giving LOG_WARNINGS. If no level is enabled, the final return still
        /// gives LOG_INFO.
        /// </summary>
        private static LogLevel GetLogLevel(ILogger logger)
        {
            if (logger.IsEnabled(Serilog.Events.LogEventLevel.Debug)
                || logger.IsEnabled(Serilog.Events.LogEventLevel.Verbose)
                || logger.IsEnabled(Serilog.Events.LogEventLevel.Information))
            {
                return LogLevel.LOG_INFO;
            }

            if (logger.IsEnabled(Serilog.Events.LogEventLevel.Warning))
            {
                return LogLevel.LOG_WARNINGS;
            }

            if (logger.IsEnabled(Serilog.Events.LogEventLevel.Error)
                || logger.IsEnabled(Serilog.Events.LogEventLevel.Fatal))
            {
                return LogLevel.LOG_ERRORS;
            }

            return LogLevel.LOG_INFO;
        }
    }
}
