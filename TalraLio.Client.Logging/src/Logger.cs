/*
 * Adapts a Serilog logger to the application's ILogger, carrying an event log source name and a
 * default event id. Each level has four overloads: those without an id forward to the id-taking
 * one with the default, and that overload calls the Serilog logger. ForContext and WithProperties
 * return a new Logger around the enriched Serilog logger, with the same source and default id, so
 * added context never flows back into the original. The static Log holds the process-wide
 * instance, which LogBuilder.Create replaces.
 */
using System;
using System.Collections.Generic;
using TalraLio.Logging;
using Serilog.Core;
using Serilog.Events;

namespace TalraLio.Client.Logging
{
    public class Logger : ILogger
    {
        private readonly Serilog.ILogger _logger;
        private readonly int _defaultEventId;

        // Creating Singleton for the logger so we can access it statically
        public static ILogger Log { get; set; } = new NullLogger();

        internal Logger(Serilog.ILogger logger, string eventLogSource, int defaultEventId)
        {
            _logger = logger;
            _defaultEventId = defaultEventId;
            EventLogSource = eventLogSource;
        }

        /// <summary>
        /// Delegates to Serilog, so it reflects the configured minimum level: with Warning,
        /// IsEnabled(Information) is false.
        /// </summary>
        public bool IsEnabled(LogEventLevel level)
        {
            return _logger.IsEnabled(level);
        }

        /// <summary>
        /// Null when LogBuilder never configured event logging.
        /// </summary>
        public string EventLogSource { get; }

        public ILogger ForContext<T>()
        {
            return new Logger(_logger.ForContext<T>(), EventLogSource, _defaultEventId);
        }
        public ILogger ForContext(Type source)
        {
            return new Logger(_logger.ForContext(source), EventLogSource, _defaultEventId);
        }
        public ILogger ForContext(ILogEventEnricher enricher)
        {
            return new Logger(_logger.ForContext(enricher), EventLogSource, _defaultEventId);
        }
        public ILogger ForContext(string propertyName, object value)
        {
            return new Logger(_logger.ForContext(propertyName, value), EventLogSource, _defaultEventId);
        }

        /// <summary>
        /// Entries are added to each event, but never replace properties the event already carries.
        /// </summary>
        public ILogger WithProperties(IDictionary<string, object> properties)
        {
            return new Logger(_logger.ForContext(new PropertiesEnricher(properties)), EventLogSource, _defaultEventId);
        }

        public void Information(string message, params object[] properties)
        {
            // With a default of 0, Information("x") becomes Information(0, "x"), the same path an
            // explicit id takes.
            Information(_defaultEventId, message, properties);
        }

        public void Information(int eventId, string message, params object[] properties)
        {
            _logger.Information(eventId, message, properties);
        }

        public void Information(Exception ex, string message, params object[] properties)
        {
            Information(_defaultEventId, ex, message, properties);
        }

        public void Information(int eventId, Exception ex, string message, params object[] properties)
        {
            _logger.Information(eventId, ex, message, properties);
        }

        public void Warning(string message, params object[] properties)
        {
            Warning(_defaultEventId, message, properties);
        }

        public void Warning(int eventId, string message, params object[] properties)
        {
            _logger.Warning(eventId, message, properties);
        }

        public void Warning(Exception ex, string message, params object[] properties)
        {
            Warning(_defaultEventId, ex, message, properties);
        }

        public void Warning(int eventId, Exception ex, string message, params object[] properties)
        {
            _logger.Warning(eventId, ex, message, properties);
        }

        public void Error(string message, params object[] properties)
        {
            Error(_defaultEventId, message, properties);
        }

        public void Error(int eventId, string message, params object[] properties)
        {
            _logger.Error(eventId, message, properties);
        }

        public void Error(Exception ex, string message, params object[] properties)
        {
            Error(_defaultEventId, ex, message, properties);
        }

        public void Error(int eventId, Exception ex, string message, params object[] properties)
        {
            _logger.Error(eventId, ex, message, properties);
        }

        public void Verbose(string message, params object[] properties)
        {
            Verbose(_defaultEventId, message, properties);
        }

        public void Verbose(int eventId, string message, params object[] properties)
        {
            _logger.Verbose(eventId, message, properties);
        }

        public void Verbose(Exception ex, string message, params object[] properties)
        {
            Verbose(_defaultEventId, ex, message, properties);
        }

        public void Verbose(int eventId, Exception ex, string message, params object[] properties)
        {
            _logger.Verbose(eventId, ex, message, properties);
        }

        public void Debug(string message, params object[] properties)
        {
            Debug(_defaultEventId, message, properties);
        }

        public void Debug(int eventId, string message, params object[] properties)
        {
            _logger.Debug(eventId, message, properties);
        }

        public void Debug(Exception ex, string message, params object[] properties)
        {
            Debug(_defaultEventId, ex, message, properties);
        }

        public void Debug(int eventId, Exception ex, string message, params object[] properties)
        {
            _logger.Debug(eventId, ex, message, properties);
        }

        public void Fatal(string message, params object[] properties)
        {
            Fatal(_defaultEventId, message, properties);
        }

        public void Fatal(int eventId, string message, params object[] properties)
        {
            _logger.Fatal(eventId, message, properties);
        }

        public void Fatal(Exception ex, string message, params object[] properties)
        {
            Fatal(_defaultEventId, ex, message, properties);
        }

        public void Fatal(int eventId, Exception ex, string message, params object[] properties)
        {
            _logger.Fatal(eventId, ex, message, properties);
        }

        public ICalriNor GetLegacyEventLogger()
        {
            // Creates a fresh adapter on each call; it reads its level and source from this
            // logger.
            return new LegacyEventLogAdapter(this);
        }
    }
}
