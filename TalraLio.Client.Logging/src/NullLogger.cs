/*
 * Implements ILogger with no output. Every write method is empty, every context method returns the
 * same instance, IsEnabled reports false for all levels, and the event log source is an empty
 * string. It is Logger.Log's initial value and LogConfiguration's fallback when building the real
 * logger fails, so callers can keep logging without checking for null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Logging;
using Serilog.Core;
using Serilog.Debugging;
using Serilog.Events;

namespace TalraLio.Client.Logging
{
    [ExcludeFromCodeCoverage]
    internal class NullLogger : ILogger
    {
        /// <summary>
        /// Returning this keeps one instance and records no context, so chained ForContext calls
        /// cost nothing.
        /// </summary>
        public ILogger ForContext<T>()
        {
            return this;
        }

        public ILogger ForContext(Type source)
        {
            return this;
        }

        public ILogger ForContext(ILogEventEnricher enricher)
        {
            return this;
        }

        public ILogger ForContext(string propertyName, object value)
        {
            return this;
        }

        public ILogger WithProperties(IDictionary<string, object> properties)
        {
            return this;
        }

        /// <summary>
        /// All write overloads discard their arguments, at every level and with or without an event
        /// id or exception.
        /// </summary>
        public void Information(string message, params object[] properties)
        {
        }

        public void Information(int eventId, string message, params object[] properties)
        {
        }

        public void Information(Exception ex, string message, params object[] properties)
        {
        }

        public void Information(int eventId, Exception ex, string message, params object[] properties)
        {
        }

        public void Warning(string message, params object[] properties)
        {
        }

        public void Warning(int eventId, string message, params object[] properties)
        {
        }

        public void Warning(Exception ex, string message, params object[] properties)
        {
        }

        public void Warning(int eventId, Exception ex, string message, params object[] properties)
        {
        }

        public void Error(int eventId, string message, params object[] properties)
        {
        }

        public void Error(int eventId, Exception ex, string message, params object[] properties)
        {
        }

        public void Error(string message, params object[] properties)
        {
        }

        public void Error(Exception ex, string message, params object[] properties)
        {
        }

        public void Debug(string message, params object[] properties)
        {
        }

        public void Debug(int eventId, string message, params object[] properties)
        {
        }

        public void Debug(Exception ex, string message, params object[] properties)
        {
        }

        public void Debug(int eventId, Exception ex, string message, params object[] properties)
        {
        }

        public void Verbose(string message, params object[] properties)
        {
        }

        public void Verbose(int eventId, string message, params object[] properties)
        {
        }

        public void Verbose(Exception ex, string message, params object[] properties)
        {
        }

        public void Verbose(int eventId, Exception ex, string message, params object[] properties)
        {
        }

        public void Fatal(string message, params object[] properties)
        {
        }

        public void Fatal(int eventId, string message, params object[] properties)
        {
        }

        public void Fatal(Exception ex, string message, params object[] properties)
        {
        }

        public void Fatal(int eventId, Exception ex, string message, params object[] properties)
        {
        }

        /// <summary>
        /// Returning false for every level lets callers skip building messages that would be
        /// dropped anyway.
        /// </summary>
        public bool IsEnabled(LogEventLevel level)
        {
            return false;
        }

        /// <summary>
        /// This is empty rather than null, unlike a Logger built without event logging.
        /// </summary>
        public string EventLogSource => string.Empty;

        /// <summary>
        /// Unlike Logger, this produces no adapter, so callers must handle a null ICalriNor.
        /// </summary>
        public ICalriNor GetLegacyEventLogger()
        {
            return null;
        }
    }
}
