/*
 * Declares the instance logging API used by CalriNor's static helpers. Errors, warnings and info
 * each come with overloads taking a source, an event id, both, or an activity id. The Force
 * methods have no LogLevel check in CalriNor, and exceptions have no activity id overload. The
 * properties expose the filter level, the default source name and its trace source.
 */
using System;
using System.Diagnostics;

namespace TalraLio.Logging
{
    /// <summary>
    /// This is the logging contract that the static helpers in CalriNor call, through
    /// LoggerInstance.
    /// </summary>
    public interface ICalriNor
    {
        #region Public methods

        void ForceLogInfo(string message, string source);
        void ForceLogInfo(string message);
        void ForceLogInfo(string message, int eventId);
        void ForceLogWarning(string message, string source);
        void ForceLogWarning(string message);
        void LogError(string message, string source);
        void LogError(string message, string source, int eventId);
        void LogError(string message);
        void LogError(string message, int eventId);
        void LogError(string message, Guid activityId);
        void LogException(Exception error);
        void LogException(Exception error, int eventId);
        void LogException(Exception error, string source);
        void LogException(Exception error, string source, int eventId);
        void LogInfo(string message, string source);
        void LogInfo(string message);
        void LogInfo(string message, int eventId);
        void LogInfo(string message, Guid activityId);
        void LogWarning(string message, int eventId);
        void LogWarning(string message, string source);
        void LogWarning(string message);
        void LogWarning(string message, Guid activityId);

        #endregion

        #region Public properties

        /// <summary>
        /// Entries of a kind are written only when this level is at least that kind's level; see
        /// LogLevel.
        /// </summary>
        LogLevel LogLevel { get; set; }
        string LogSource { get; set; }
        /// <summary>
        /// Read-only here; in CalriNor it is replaced whenever LogSource is set.
        /// </summary>
        TraceSource TraceSource { get; }

        #endregion
    }
}
