/*
 * Declares the logger surface given to client code, modeled on Serilog. Each of the six levels,
 * Information, Warning, Error, Debug, Verbose and Fatal, has four overloads: a message template
 * with its arguments, optionally preceded by an int event id, an exception, or both; Error only
 * lists them in another order. ForContext and WithProperties return an ILogger, so enriched
 * loggers can be chained before logging. IsEnabled lets callers test a level before building
 * costly arguments, and GetLegacyEventLogger and EventLogSource expose event log details beside
 * the template methods.
 */
namespace TalraLio.Client.Logging
{
    using System;
    using System.Collections.Generic;
    using TalraLio.Logging;
    using Serilog;
    using Serilog.Core;
    using Serilog.Events;
    using Serilog.Core.Enrichers;

    public interface ILogger
    {
        /// <summary>
        /// The generic form and ForContext(Type) both take a source type; the other two overloads
        /// attach an enricher or one named property.
        /// </summary>
        ILogger ForContext<T>();

        ILogger ForContext(Type source);

        ILogger ForContext(ILogEventEnricher enricher);

        ILogger ForContext(string propertyName, object value);

        /// <summary>
        /// Takes several properties in one call, where ForContext(string, object) takes one.
        /// </summary>
        ILogger WithProperties(IDictionary<string, object> properties);

        /// <summary>
        /// The attribute names the template parameter, so Serilog-aware analyzers can check that
        /// placeholders match the arguments.
        /// </summary>
        [MessageTemplateFormatMethod("message")]
        void Information(string message, params object[] properties);

        /// <summary>
        /// A call such as Information(7, "Saved {Id}", id) binds here, since an int cannot be the
        /// string of the first overload.
        /// </summary>
        [MessageTemplateFormatMethod("message")]
        void Information(int eventId, string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Information(Exception ex, string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Information(int eventId, Exception ex, string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Warning(string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Warning(int eventId, string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Warning(Exception ex, string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Warning(int eventId, Exception ex, string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Error(int eventId, string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Error(int eventId, Exception ex, string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Error(string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Error(Exception ex, string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Debug(string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Debug(int eventId, string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Debug(Exception ex, string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Debug(int eventId, Exception ex, string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Verbose(string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Verbose(int eventId, string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Verbose(Exception ex, string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Verbose(int eventId, Exception ex, string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Fatal(string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Fatal(int eventId, string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Fatal(Exception ex, string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Fatal(int eventId, Exception ex, string message, params object[] properties);

        /// <summary>
        /// Takes a Serilog LogEventLevel, so levels compare on Serilog's scale from Verbose up to
        /// Fatal.
        /// </summary>
        bool IsEnabled(LogEventLevel level);

        /// <summary>
        /// Returns the ICalriNor interface, alongside the template-based methods above.
        /// </summary>
        ICalriNor GetLegacyEventLogger();

        /// <summary>
        /// Declared get-only, so callers of this interface can read the source name but not set it.
        /// </summary>
        string EventLogSource { get; }
    }
}
