using TalraLio.Client.API.Common.Logging;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Services.Interfaces;
using System;
using System.Collections.Generic;

namespace TalraLio.Client.API
{
    /// <summary>
    /// Client API service for logging.
    /// </summary>
    /// <seealso cref="TalraLio.Client.API.Services.Interfaces.IClientService" />
    public class LoggerService : ILoggerService, IClientService
    {
        private readonly ILogger _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoggerService"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        public LoggerService(ILogger logger)
        {
            // There is no null check, so a null logger fails on the first log call rather than
            // here.
            _logger = logger;
        }

        /// <summary>
        /// Debugs the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void Debug(object obj)
        {
            _logger.Debug(obj);
        }

        /// <summary>
        /// Debugs the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Debug(string message)
        {
            // The cast sends the message through the logger's object overload, the same path
            // Debug(object) takes.
            _logger.Debug((object)message);
        }

        /// <summary>
        /// Debugs the specified exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public void Debug(Exception exception)
        {
            // Passed without a cast, so overload resolution picks the logger's best match for
            // Exception. Warn, Error and Fatal force the object overload instead.
            _logger.Debug(exception);
        }

        /// <summary>
        /// Debugs the specified exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="message">The message.</param>
        public void Debug(Exception exception, string message)
        {
            _logger.Debug(exception, message);
        }

        /// <summary>
        /// Informations the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void Info(object obj)
        {
            // Info(Exception) below also passes its argument uncast, like Debug.
            _logger.Info(obj);
        }

        /// <summary>
        /// Informations the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Info(string message)
        {
            // The cast routes the string to the object overload, as for every other level.
            _logger.Info((object)message);
        }

        /// <summary>
        /// Informations the specified exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public void Info(Exception exception)
        {
            _logger.Info(exception);
        }

        /// <summary>
        /// Informations the specified exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="message">The message.</param>
        public void Info(Exception exception, string message)
        {
            _logger.Info(exception, message);
        }

        /// <summary>
        /// Warns the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void Warn(object obj)
        {
            _logger.Warn(obj);
        }

        /// <summary>
        /// Warns the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Warn(string message)
        {
            _logger.Warn((object)message);
        }

        /// <summary>
        /// Warns the specified exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public void Warn(Exception exception)
        {
            // The cast forces the object overload even if the logger has one that takes Exception.
            _logger.Warn((object)exception);
        }

        /// <summary>
        /// Warns the specified exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="message">The message.</param>
        public void Warn(Exception exception, string message)
        {
            ((ILoggerBase)_logger).Warn(exception, message);
        }

        /// <summary>
        /// Errors the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void Error(object obj)
        {
            _logger.Error(obj);
        }

        /// <summary>
        /// Errors the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Error(string message)
        {
            _logger.Error((object)message);
        }

        /// <summary>
        /// Errors the specified exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public void Error(Exception exception)
        {
            // The cast forces the object overload, as in Warn(Exception).
            _logger.Error((object)exception);
        }

        /// <summary>
        /// Errors the specified exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="message">The message.</param>
        public void Error(Exception exception, string message)
        {
            ((ILoggerBase)_logger).Error(exception, message);
        }

        /// <summary>
        /// Fatals the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void Fatal(object obj)
        {
            _logger.Fatal(obj);
        }

        /// <summary>
        /// Fatals the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Fatal(string message)
        {
            _logger.Fatal((object)message);
        }

        /// <summary>
        /// Fatals the specified exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public void Fatal(Exception exception)
        {
            // The cast forces the object overload, as in Warn and Error.
            _logger.Fatal((object)exception);
        }

        /// <summary>
        /// Fatals the specified exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="message">The message.</param>
        public void Fatal(Exception exception, string message)
        {
            ((ILoggerBase)_logger).Fatal(exception, message);
        }

        /// <summary>
        /// Logs the specified level.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="message">The message.</param>
        /// <param name="extendedProperties">The extended properties.</param>
        /// <remarks>
        /// Use the underlying logger so this is compatible with all versions of Serilog.
        /// </remarks>
        public void Log(int level, string message, IDictionary<string, object> extendedProperties)
        {
            // Casting an int to an enum never throws. A level outside LogLevel's defined values
            // reaches the logger unchanged, and so does extendedProperties, including null.
            _logger.Log((LogLevel)level, message, extendedProperties);
        }
    }
}
