/*
 * Routes Prism's logging calls into the application's ILogger. The constructor builds one context
 * logger for each Prism Priority, each tagged with a LogPriority property. Log then picks the
 * logger by priority and the log level by category.
 */
using System.Collections.Generic;
using TalraLio.Client.Logging;
using Microsoft.Practices.Prism.Logging;

namespace TalraLio.Client.Infrastructure.Helpers
{
    public class PrismLoggerFacade : ILoggerFacade
    {
        private const string LogPriority = "LogPriority";
        /// <summary>
        /// Has one entry for each of the four Prism Priority values, so the lookup by priority in
        /// Log finds a logger for every defined value.
        /// </summary>
        private readonly Dictionary<Priority, ILogger> _priorityLoggerMap;
        public PrismLoggerFacade(ILogger logger)
        {
            var contextLogger = logger.ForContext<PrismLoggerFacade>();
            // Writes through the logger passed in, not through the context logger built above.
            logger.Debug("Prism logging facade loaded");
            _priorityLoggerMap = new Dictionary<Priority, ILogger>
            {
                {Priority.None, contextLogger.ForContext(LogPriority, Priority.None)},
                {Priority.High, contextLogger.ForContext(LogPriority, Priority.High)},
                {Priority.Medium, contextLogger.ForContext(LogPriority, Priority.Medium)},
                {Priority.Low, contextLogger.ForContext(LogPriority, Priority.Low)}
            };

        }

        public void Log(string message, Category category, Priority priority)
        {
            switch (category)
            {
                case Category.Debug:
                    _priorityLoggerMap[priority].Debug(message);
                    return;
                case Category.Info:
                    _priorityLoggerMap[priority].Information(message);
                    return;
                case Category.Warn:
                    _priorityLoggerMap[priority].Warning(message);
                    return;
                case Category.Exception:
                    _priorityLoggerMap[priority].Error(message);
                    return;
                // Reached only by a Category value outside the four named cases, and logs it at
                // debug level.
                default:
                    _priorityLoggerMap[priority].Debug(message);
                    return;
            }
        }
    }
}
