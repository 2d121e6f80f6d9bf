/*
 * Adds event-id overloads to Serilog's ILogger, two per level for all six levels, one with an
 * exception and one without. Each method calls ForContext to get a logger carrying the id as the
 * BhEventId property, then forwards the template, arguments and any exception to Serilog's method
 * of the same level. The id is attached only to that one event, and the receiving logger keeps no
 * new property. ForContext runs before Serilog checks the level, so a contextual logger is built
 * even when that level is disabled.
 */
namespace TalraLio.Client.Logging
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Serilog;

    [ExcludeFromCodeCoverage]
    internal static class SerilogLogExtensions
    {
        /// <summary>
        /// Example: logger.Error(42, ex, "Failed {Op}", op) writes an Error event with BhEventId
        /// 42, property Op and the exception attached.
        /// </summary>
        internal static void Error(this Serilog.ILogger logger, int eventId, Exception ex, string messageTemplate,
                                   params object[] propertyValues)
        {
            logger.ForContext(LogPropertyNames.BhEventId, eventId).Error(ex, messageTemplate, propertyValues);
        }

        /// <summary>
        /// Same as the overload above but without an exception; the id is still attached as
        /// BhEventId.
        /// </summary>
        internal static void Error(this Serilog.ILogger logger, int eventId, string messageTemplate, params object[] propertyValues)
        {
            logger.ForContext(LogPropertyNames.BhEventId, eventId).Error(messageTemplate, propertyValues);
        }

        /// <summary>
        /// Warning pair: the id is attached exactly as for Error, only the level differs.
        /// </summary>
        internal static void Warning(this Serilog.ILogger logger, int eventId, Exception ex, string messageTemplate,
                                     params object[] propertyValues)
        {
            logger.ForContext(LogPropertyNames.BhEventId, eventId).Warning(ex, messageTemplate, propertyValues);
        }

        internal static void Warning(this Serilog.ILogger logger, int eventId, string messageTemplate, params object[] propertyValues)
        {
            logger.ForContext(LogPropertyNames.BhEventId, eventId).Warning(messageTemplate, propertyValues);
        }

        /// <summary>
        /// Example: logger.Information(3, "Started") logs "Started" at Information with BhEventId 3
        /// and no further properties.
        /// </summary>
        internal static void Information(this Serilog.ILogger logger, int eventId, string messageTemplate, params object[] propertyValues)
        {
            logger.ForContext(LogPropertyNames.BhEventId, eventId).Information(messageTemplate, propertyValues);
        }

        internal static void Information(this Serilog.ILogger logger, int eventId, Exception ex, string messageTemplate, params object[] propertyValues)
        {
            logger.ForContext(LogPropertyNames.BhEventId, eventId).Information(ex, messageTemplate, propertyValues);
        }

        /// <summary>
        /// Debug and Verbose events carry the id too, but they are written only when the logger's
        /// minimum level allows them.
        /// </summary>
        internal static void Debug(this Serilog.ILogger logger, int eventId, Exception ex, string messageTemplate, params object[] propertyValues)
        {
            logger.ForContext(LogPropertyNames.BhEventId, eventId).Debug(ex, messageTemplate, propertyValues);
        }

        internal static void Debug(this Serilog.ILogger logger, int eventId, string messageTemplate, params object[] propertyValues)
        {
            logger.ForContext(LogPropertyNames.BhEventId, eventId).Debug(messageTemplate, propertyValues);
        }

        internal static void Verbose(this Serilog.ILogger logger, int eventId, Exception ex, string messageTemplate,params object[] propertyValues)
        {
            logger.ForContext(LogPropertyNames.BhEventId, eventId).Verbose(ex, messageTemplate, propertyValues);
        }

        internal static void Verbose(this Serilog.ILogger logger, int eventId, string messageTemplate, params object[] propertyValues)
        {
            logger.ForContext(LogPropertyNames.BhEventId, eventId).Verbose(messageTemplate, propertyValues);
        }

        /// <summary>
        /// Fatal pair, the highest Serilog level, with the id attached the same way.
        /// </summary>
        internal static void Fatal(this Serilog.ILogger logger, int eventId, Exception ex, string messageTemplate,
                                   params object[] propertyValues)
        {
            logger.ForContext(LogPropertyNames.BhEventId, eventId).Fatal(ex, messageTemplate, propertyValues);
        }

        internal static void Fatal(this Serilog.ILogger logger, int eventId, string messageTemplate, params object[] propertyValues)
        {
            logger.ForContext(LogPropertyNames.BhEventId, eventId).Fatal(messageTemplate, propertyValues);
        }
    }
}
