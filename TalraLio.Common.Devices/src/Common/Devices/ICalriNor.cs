using System;
using System.Diagnostics;

namespace TalraLio.Common.Devices
{
    /// <summary>
    /// Defines the users interface to a customisable TalraLio custom logging utility
    /// </summary>
    public interface ICalriNor
    {
        /// <summary>
        /// Writes a message to the log allways regardless of current log level state
        /// </summary>
        /// <param name="message"></param>
        void ForceLogInfo(string message, string source);

        /// <summary>
        /// uses the default source name
        /// </summary>
        /// <param name="message"></param>
        void ForceLogInfo(string message);

        /// <summary>
        /// Writes a warning message to the log allways regardless of current log level state
        /// </summary>
        /// <param name="message"></param>
        void ForceLogWarning(string message, string source);

        /// <summary>
        /// uses the default source
        /// </summary>
        /// <param name="message"></param>
        void ForceLogWarning(string message);

        /// <summary>
        /// logs a non critical error
        /// </summary>
        /// <param name="message"></param>
        void LogError(string message);

        /// <summary>
        /// logs a non critical error
        /// </summary>
        /// <param name="message"></param>
        void LogError(string message, string source);

        /// <summary>
        /// Adds an exception to the event log
        /// </summary>
        /// <param name="error"></param>
        void LogException(Exception error);

        /// <summary>
        /// Adds an exception to the event log
        /// </summary>
        /// <param name="error"></param>
        void LogException(Exception error, string source);

        /// <summary>
        /// Adds an exception to the event log
        /// </summary>
        /// <param name="error"></param>
        /// <param name="message">An additional associated infomation string</param>
        void LogException(Exception error, string message, string source);

        /// <summary>
        /// Logs an information message
        /// </summary>
        /// <param name="message"></param>
        void LogInfo(string message, string source);

        /// <summary>
        /// Logs an information message
        /// </summary>
        /// <param name="message"></param>
        void LogInfo(string message);

        /// <summary>
        /// Sets or gets the current logging level
        /// </summary>
        CalriNor.Level LogLevel { get; set; }

        /// <summary>
        /// Gets/ sets the source of the component creating the log
        /// </summary>
        String LogSource { get; set; }

        /// <summary>
        /// Logs a warning message
        /// </summary>
        /// <param name="message"></param>
        void LogWarning(string message);

        /// <summary>
        /// Logs a warning message
        /// </summary>
        /// <param name="message"></param>
        void LogWarning(string message, string source);

        /// <summary>
        /// Gets the trace source object
        /// </summary>
        TraceSource TraceSource { get; }
    }
}
