/*
 * Adapts the API-facing ILogger onto the client logging wrapper held in _logger. Overloads that
 * take a message template and params forward straight to the matching wrapper method. Overloads
 * that take an object turn it into text and go through the public Log. Overloads that take an
 * exception go through the private Log, which maps the level in the same way. ForContext and
 * WithProperties wrap the derived wrapper in a new Logger, so callers keep working with the API
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.Logging;
using Serilog.Events;

namespace TalraLio.Client.API.Logging
{
    public class Logger : ILogger
    {
        /// <summary>
        /// Every logging call ends up on this wrapper, and the constructor guarantees it is never
        /// null.
        /// </summary>
        private readonly TalraLio.Client.Logging.ILogger _logger;

        public Logger(TalraLio.Client.Logging.ILogger loggerWrapper)
        {
            // Failing here on null means no later call needs its own null check.
            _logger = loggerWrapper ?? throw new ArgumentNullException(nameof(loggerWrapper));
        }

        /// <summary>
        /// LogLevel has no Verbose member, so verbose events can only be written through this
        /// direct template call.
        /// </summary>
        public void Verbose(string message, params object[] properties)
        {
            _logger.Verbose(message, properties);
        }

        public bool IsEnabled(LogEventLevel level)
        {
            return _logger.IsEnabled(level);
        }

        /// <summary>
        /// Template overloads pass message and properties to the wrapper unchanged; Info maps to
        /// Information and Warn maps to Warning.
        /// </summary>
        public void Debug(string message, params object[] properties)
        {
            _logger.Debug(message, properties);
        }

        public void Debug(object obj)
        {
            // A null object becomes an empty message instead of throwing; any other value is
            // logged as its ToString() text.
            var message = obj == null ? string.Empty : obj.ToString();
            Log(LogLevel.Debug, message);
        }

        public void Debug(Exception exception)
        {
            // Exception-only overloads pass an empty message, so the event carries the exception
            // with no text.
            Log(LogLevel.Debug, exception, string.Empty);
        }

        public void Debug(Exception exception, string message)
        {
            Log(LogLevel.Debug, exception, message);
        }

        public void Info(string message, params object[] properties)
        {
            _logger.Information(message, properties);
        }

        public void Info(object obj)
        {
            var message = obj == null ? string.Empty : obj.ToString();
            Log(LogLevel.Info, message);
        }

        public void Info(Exception exception)
        {
            Log(LogLevel.Info, exception, string.Empty);
        }

        public void Info(Exception exception, string message)
        {
            Log(LogLevel.Info, exception, message);
        }

        public void Warn(string message, params object[] properties)
        {
            _logger.Warning(message, properties);
        }

        public void Warn(object obj)
        {
            var message = obj == null ? string.Empty : obj.ToString();
            Log(LogLevel.Warn, message);
        }

        public void Warn(Exception exception)
        {
            Log(LogLevel.Warn, exception, string.Empty);
        }

        public void Warn(Exception exception, string message)
        {
            Log(LogLevel.Warn, exception, message);
        }

        public void Error(Exception ex, string message, params object[] properties)
        {
            _logger.Error(ex, message, properties);
        }

        public void Error(string message, params object[] properties)
        {
            _logger.Error(message, properties);
        }

        public void Error(object obj)
        {
            var message = obj == null ? string.Empty : obj.ToString();
            Log(LogLevel.Error, message);
        }

        public void Error(Exception exception)
        {
            Log(LogLevel.Error, exception, string.Empty);
        }

        public void Error(Exception exception, string message)
        {
            Log(LogLevel.Error, exception, message);
        }

        public void Fatal(object obj)
        {
            var message = obj == null ? string.Empty : obj.ToString();
            Log(LogLevel.Fatal, message);
        }

        /// <summary>
        /// Unlike the other string overloads, this one takes no properties and is routed through
        /// Log rather than calling the wrapper directly.
        /// </summary>
        public void Fatal(string message)
        {
            Log(LogLevel.Fatal, message);
        }
        
        public void Fatal(Exception exception)
        {
            Log(LogLevel.Fatal, exception, string.Empty);
        }

        public void Fatal(Exception exception, string message)
        {
            Log(LogLevel.Fatal, exception, message);
        }

        /// <summary>
        /// Properties enrich only this single event. For example, Log(LogLevel.Warn, "x", {UserId:
        /// 5}) calls _logger.WithProperties and then Warning("x") on the result, and _logger itself
        /// is left in use for later calls.
        /// </summary>
        public void Log(LogLevel level, string message, IDictionary<string, object> extendedProperties = null)
        {
            TalraLio.Client.Logging.ILogger wrapper = _logger;
            
            // A null or empty dictionary skips WithProperties, so the plain wrapper is used and no
            // derived one is built.
            if (extendedProperties != null && extendedProperties.Any())
            {
                wrapper = _logger.WithProperties(extendedProperties);
            }

            switch (level)
            {
                case LogLevel.Debug:
                    wrapper.Debug(message);
                    break;
                case LogLevel.Info:
                    wrapper.Information(message);
                    break;
                case LogLevel.Warn:
                    wrapper.Warning(message);
                    break;
                case LogLevel.Error:
                    wrapper.Error(message);
                    break;
                case LogLevel.Fatal:
                    wrapper.Fatal(message);
                    break;
                // Undefined, or any out-of-range cast such as (LogLevel)42, is logged as
                // Information rather than dropped.
                default:
                    wrapper.Information(message);
                    break;
            }
        }

        public ILogger ForContext(Type type)
        {
            return new Logger(_logger.ForContext(type));
        }

        /// <summary>
        /// Unlike Log, this does no null or empty check; the dictionary is passed to the wrapper as
        /// given.
        /// </summary>
        public ILogger WithProperties(IDictionary<string, object> extendedProperties)
        {
            return new Logger(_logger.WithProperties(extendedProperties));
        }
        
        /// <summary>
        /// Uses the same level mapping and Information fallback as the public Log, but always on
        /// _logger and with no extra properties.
        /// </summary>
        private void Log(LogLevel level, Exception exception, string message)
        {
            switch (level)
            {
                case LogLevel.Debug:
                    _logger.Debug(exception, message);
                    break;
                case LogLevel.Info:
                    _logger.Information(exception, message);
                    break;
                case LogLevel.Warn:
                    _logger.Warning(exception, message);
                    break;
                case LogLevel.Error:
                    _logger.Error(exception, message);
                    break;
                case LogLevel.Fatal:
                    _logger.Fatal(exception, message);
                    break;
                default:
                    _logger.Information(exception, message);
                    break;
            }
        }
    }
}
