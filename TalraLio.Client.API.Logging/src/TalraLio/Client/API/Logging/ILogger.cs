using System;
using System.Collections.Generic;
using TalraLio.Client.API.Common.Logging;
using Serilog.Events;

namespace TalraLio.Client.API.Logging
{
    public interface ILogger : ILoggerBase
    {
        /// <summary>
        /// Returns a logger whose entries are tagged with the given source type.
        /// </summary>
        ILogger ForContext(Type type);

        /// <summary>
        /// Enrich a logger with properties that will be added to every event
        /// written through the resulting logger. This can be used to create
        /// a sub-logger that contains correlation id or other transaction
        /// identifiers.
        /// </summary>
        /// <param name="extendedProperties">Properties to add to the logger or sub-logger.</param>
        ILogger WithProperties(IDictionary<string, object> extendedProperties);

        void Debug(object obj);
        void Debug(Exception exception);
        void Debug(Exception exception, string message);

        void Info(object obj);
        void Info(Exception exception);
        void Info(Exception exception, string message);

        void Warn(object obj);

        void Error(object obj);

        void Fatal(object obj);

        /// <summary>
        /// When a level has no matching case, including Undefined, the entry is written at
        /// Information.
        /// </summary>
        void Log(LogLevel level, string message, IDictionary<string, object> extendedProperties = null);
        /// <summary>
        /// Takes the underlying Serilog level rather than LogLevel, so callers can check for
        /// Verbose, which LogLevel does not include.
        /// </summary>
        bool IsEnabled(LogEventLevel level);
    }
}
