/*
 * Writes messages and exceptions to a Windows event log through IEventLogWrapper and mirrors each
 * entry that is written to a TraceSource. The instance methods form overload chains that fill in
 * the default source and an event id of 0, then meet at a LogLevel check and the private
 * LogMessage. LogMessage makes sure the source exists, appends the caller's location found by
 * GetFileAndLine, writes the entry, then traces it. The static helpers at the end forward each
 * call to LoggerInstance, which is created lazily and can be replaced.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

namespace TalraLio.Logging
{
    /// <summary>
    /// Writes errors, warnings, information and exceptions to the TalraLio event log, filtered by
    /// LogLevel, and mirrors every written entry to TraceSource. Every logging path swallows its
    /// own failures, so a call here never throws to the caller.
    /// </summary>
    public class CalriNor : ICalriNor
    {
        /// <summary>
        /// Backs LoggerInstance. It is created on the first get; the setter swaps in another
        /// ICalriNor, and setting null makes the next get build a fresh CalriNor.
        /// </summary>
        private static ICalriNor _instance;

        public const string DEFAULT_SOURCE = @"TalraLio General";
        public const string EVENT_LOG_NAME = @"TalraLio";

        private readonly IEventLogWrapper _eventLogWrapper;
        private string _sourceName;

        public static ICalriNor LoggerInstance
        {
            get { return (_instance ?? (_instance = new CalriNor())); }
            set { _instance = value; }
        }

        public TraceSource TraceSource { get; private set; }

        public LogLevel LogLevel { get; set; }

        /// <summary>
        /// Each assignment builds a new TraceSource named after the source, so the previous
        /// TraceSource is dropped and later trace output goes under the new name.
        /// </summary>
        public string LogSource
        {
            get { return _sourceName; }
            set
            {
                _sourceName = value;
                TraceSource = new TraceSource(_sourceName);
            }
        }

        public CalriNor()
            : this(new EventLogWrapper())
        {
        }

        /// <summary>
        /// Takes the wrapper as a parameter so tests can pass a substitute. LogSource is set first
        /// because that also creates TraceSource, which LogMessage needs. LogLevel starts at
        /// LOG_ERRORS, so warnings and info are dropped until it is raised.
        /// </summary>
        internal CalriNor(IEventLogWrapper eventLogWrapper)
        {
            _eventLogWrapper = eventLogWrapper;
            LogSource = DEFAULT_SOURCE;
            LogLevel = LogLevel.LOG_ERRORS;

            // Creating the source also creates the log when it is missing. The log is then set to
            // overwrite old entries when full and capped at 16384 KB, that is 16 MB. Any failure
            // here, such as lacking the rights to create a source, is ignored and construction
            // still completes.
            try
            {
                if (!_eventLogWrapper.Exists(EVENT_LOG_NAME))
                {
                    _eventLogWrapper.CreateEventSource(LogSource, EVENT_LOG_NAME);
                }

                _eventLogWrapper.ModifyOverflowPolicy(OverflowAction.OverwriteAsNeeded, 0);
                _eventLogWrapper.MaximumKilobytes = 16384;
            }
            catch
            {
            }
        }

        public void LogError(string message)
        {
            LogError(message, LogSource);
        }

        public void LogError(string message, int eventId)
        {
            LogError(message, LogSource, eventId);
        }

        /// <summary>
        /// Overloads without an eventId pass 0.
        /// </summary>
        public void LogError(string message, string source)
        {
            LogError(message, source, 0);
        }

        /// <summary>
        /// The activity id is set only for this one call and the previous id is put back
        /// afterwards; see LogWithActivityId.
        /// </summary>
        public void LogError(string message, Guid activityId)
        {
            LogWithActivityId(() => LogError(message, LogSource), activityId);
        }

        /// <summary>
        /// LOG_ERRORS is the lowest defined value, so errors pass at every defined level; only a
        /// value below 1, such as default(LogLevel), drops them.
        /// </summary>
        public void LogError(string message, string source, int eventId)
        {
            if (LogLevel >= LogLevel.LOG_ERRORS)
            {
                LogMessage(message, source, EventLogEntryType.Error, true, eventId);
            }
        }

        public void LogException(Exception error)
        {
            LogException(error, LogSource);
        }

        public void LogException(Exception error, int eventId)
        {
            LogException(error, LogSource, eventId);
        }

        /// <summary>
        /// No call stack is appended here, because the exception's ToString text already carries
        /// its own stack trace.
        /// </summary>
        public void LogException(Exception error, string source)
        {
            if (LogLevel >= LogLevel.LOG_ERRORS)
            {
                LogMessage(error.ToString(), source, EventLogEntryType.Error, false);
            }
        }

        public void LogException(Exception error, string source, int eventId)
        {
            if (LogLevel >= LogLevel.LOG_ERRORS)
            {
                LogMessage(error.ToString(), source, EventLogEntryType.Error, false, eventId);
            }
        }

        public void LogWarning(string message)
        {
            LogWarning(message, LogSource);
        }

        public void LogWarning(string message, int eventId)
        {
            LogWarning(message, LogSource, eventId);
        }

        public void LogWarning(string message, string source)
        {
            LogWarning(message, source, 0);
        }

        public void LogWarning(string message, Guid activityId)
        {
            LogWithActivityId(() => LogWarning(message, LogSource), activityId);
        }

        /// <summary>
        /// Passes at LOG_WARNINGS or LOG_INFO and is dropped at LOG_ERRORS.
        /// </summary>
        public void LogWarning(string message, string source, int eventId)
        {
            if (LogLevel >= LogLevel.LOG_WARNINGS)
            {
                LogMessage(message, source, EventLogEntryType.Warning, true, eventId);
            }
        }

        public void LogInfo(string message, int eventId)
        {
            LogInfo(message, LogSource, eventId);
        }

        public void LogInfo(string message)
        {
            LogInfo(message, LogSource, 0);
        }

        public void LogInfo(string message, Guid activityId)
        {
            LogWithActivityId(() => LogInfo(message, LogSource), activityId);
        }

        public void LogInfo(string message, string source)
        {
            LogInfo(message, source, 0);
        }

        /// <summary>
        /// Passes only at LOG_INFO, the highest level.
        /// </summary>
        public void LogInfo(string message, string source, int eventId)
        {
            if (LogLevel >= LogLevel.LOG_INFO)
            {
                LogMessage(message, source, EventLogEntryType.Information, true, eventId);
            }
        }

        public void ForceLogInfo(string message)
        {
            ForceLogInfo(message, LogSource, 0);
        }

        public void ForceLogInfo(string message, int eventId)
        {
            ForceLogInfo(message, LogSource, eventId);
        }

        public void ForceLogInfo(string message, string source)
        {
            ForceLogInfo(message, source, 0);
        }

        /// <summary>
        /// The Force methods skip the LogLevel check entirely, so they write even at LOG_ERRORS.
        /// </summary>
        public void ForceLogInfo(string message, string source, int eventId)
        {
            LogMessage(message, source, EventLogEntryType.Information, true, eventId);
        }

        public void ForceLogWarning(string message)
        {
            ForceLogWarning(message, LogSource);
        }

        /// <summary>
        /// There is no eventId overload, so the four-argument LogMessage supplies 0.
        /// </summary>
        public void ForceLogWarning(string message, string source)
        {
            LogMessage(message, source, EventLogEntryType.Warning, true);
        }

        private void LogMessage(string message, string source, EventLogEntryType type, bool includeCallStack)
        {
            LogMessage(message, source, type, includeCallStack, 0);
        }

        /// <summary>
        /// If checking or creating the source fails, the entry falls back to DEFAULT_SOURCE rather
        /// than being dropped. Any failure after that, including in WriteEntry, ends in the outer
        /// catch before TraceMessage runs, so the trace mirrors only entries that were written.
        /// </summary>
        private void LogMessage(string message, string source, EventLogEntryType type, bool includeCallStack, int eventID)
        {
            try
            {
                try
                {
                    if (!_eventLogWrapper.SourceExists(source))
                    {
                        _eventLogWrapper.CreateEventSource(source, EVENT_LOG_NAME);
                    }
                }
                catch
                {
                    source = DEFAULT_SOURCE;
                }

                if (includeCallStack)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat("{0}{1}{2}", message, Environment.NewLine, GetFileAndLine());
                    _eventLogWrapper.WriteEntry(source, sb.ToString(), type, eventID);
                }
                else
                {
                    _eventLogWrapper.WriteEntry(source, message, type, eventID);
                }

                TraceMessage(message, type);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets Trace.CorrelationManager.ActivityId so that listeners on TraceSource see the given
        /// id while logAction runs, then puts the caller's id back.
        /// </summary>
        private void LogWithActivityId(Action logAction, Guid activityId)
        {
            var oldActivityId = Trace.CorrelationManager.ActivityId;
            SetActivityId(activityId);
            logAction();
            SetActivityId(oldActivityId);
        }

        private void SetActivityId(Guid activityId)
        {
            Trace.CorrelationManager.ActivityId = activityId;
        }

        private void TraceMessage(string message, EventLogEntryType type)
        {
            TraceSource.TraceEvent(MapEventLogTypeToTraceType(type), 0, message);
        }

        /// <summary>
        /// Error and Warning map to the trace types of the same names; Information and any other
        /// entry type map to Information.
        /// </summary>
        private TraceEventType MapEventLogTypeToTraceType(EventLogEntryType type)
        {
            var result = TraceEventType.Information;

            switch (type)
            {
                case EventLogEntryType.Error:
                    result = TraceEventType.Error;
                    break;
                case EventLogEntryType.Warning:
                    result = TraceEventType.Warning;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Walks up the stack for the first caller outside the logging code. It returns "&lt; file,
        /// line, method &gt;" when file information is available, "&lt; method &gt;" when it is
        /// not, and "&lt; Unknown &gt;" when no such frame turns up among frames 2 to 7.
        /// </summary>
        private string GetFileAndLine()
        {
            // Whether file information exists is judged from frame 1, the LogMessage that called
            // this method.
            bool debugInfo = false;
            StackFrame stackFrame = new StackFrame(1, true);
            try
            {
                if (stackFrame.GetFileName() != null)
                {
                    debugInfo = true;
                }
            }
            catch {}

            // Starts at 2 to skip frame 0, this method, and frame 1, LogMessage. Only six frames
            // are examined. A static Error(message) call passes through LogError three times and
            // Error, so the user's method is frame 6.
            int i = 2;
            try
            {
                for (; i < 8; i++)
                {
                    stackFrame = new StackFrame(i, true);

                    // When the stack is shallower than i, GetMethod yields no method; the
                    // resulting exception is caught below and the result is "< Unknown >".
                    var methodName = stackFrame.GetMethod().Name;

                    if( debugInfo )
                    {
                        try
                        {
                            // The path is lower-cased, so the file name in the result is
                            // lower-case, for example "orders.cs".
                            string filePath = stackFrame.GetFileName()?.ToLower();
                            if (filePath != null)
                            {
                                var fileName = Path.GetFileName(filePath);

                                // Frames in the logger's own files or in logging methods are
                                // skipped. The "EventLogger.cs" comparison is by exact file name,
                                // so it does not match CalriNor.cs.
                                if (!string.IsNullOrEmpty(fileName) &&
                                    string.Compare(fileName, "EventLogger.cs", true) != 0 &&
                                    string.Compare(fileName, "Exception.cs", true) != 0 &&
                                    !IsLoggingMethod(methodName))
                                {
                                    int lineNumber = stackFrame.GetFileLineNumber();
                                    return "< " + fileName + ", " + lineNumber + ", " + methodName + " >";
                                }
                            }
                            else
                            {
                                // Once a frame lacks file information, the rest of the walk
                                // reports method names only.
                                debugInfo = false;
                            }
                        }
                        catch
                        {
                            debugInfo = false;
                        }
                    }

                    // Without debug information the first method that is not a logging method is
                    // reported by name alone.
                    if (!debugInfo && !IsLoggingMethod(methodName))
                    {
                        return "< " + methodName + " >";
                    }
                }
            }
            catch
            {
            }

            return "< Unknown >";
        }

        /// <summary>
        /// Returns true for null, for any name that starts with Log, Info, Warning, Error or
        /// ForceLog, and for ".ctor" in any case. For example, "ErrorHandler" returns true and
        /// "Save" returns false.
        /// </summary>
        public bool IsLoggingMethod(string methodName)
        {
            if (methodName != null && 
                !methodName.StartsWith("Log") &&
                !methodName.StartsWith("Info") &&
                !methodName.StartsWith("Warning") &&
                !methodName.StartsWith("Error") &&
                !methodName.StartsWith("ForceLog") &&
                !methodName.StartsWith("LogError") &&
                !methodName.StartsWith("LogWarning") &&
                !methodName.StartsWith("LogInfo") &&
                string.Compare(methodName, ".ctor", true) != 0)
            {
                return false;
            }

            return true;
        }

        // -- Static helper methods

        public static LogLevel OutputLevel
        {
            // These properties act on whatever LoggerInstance currently holds and create the
            // default instance on first use. Setting OutputLevel therefore changes filtering for
            // every static helper call that follows.
            get { return LoggerInstance.LogLevel; }
            set { LoggerInstance.LogLevel = value; }
        }

        public static string DefaultSource
        {
            get { return LoggerInstance.LogSource; }
            set { LoggerInstance.LogSource = value; }
        }

        public static TraceSource DefaultTrace
        {
            get { return LoggerInstance.TraceSource; }
        }

        /// <summary>
        /// Logs as an error with event id 500 under the current LogSource, so it is still subject
        /// to the LOG_ERRORS check.
        /// </summary>
        public static void Security(string message)
        {
            LoggerInstance.LogError(message, 500);
        }

        /// <summary>
        /// Each static helper reads LoggerInstance at the time of the call, so replacing the
        /// instance redirects every later call.
        /// </summary>
        public static void Error(string message)
        {
            LoggerInstance.LogError(message);
        }

        public static void Error(string message, Guid activityId)
        {
            LoggerInstance.LogError(message, activityId);
        }

        public static void Error(string message, int eventId)
        {
            LoggerInstance.LogError(message, eventId);
        }

        public static void Error(string message, string source)
        {
            LoggerInstance.LogError(message, source);
        }

        public static void Error(string message, string source, int eventId)
        {
            LoggerInstance.LogError(message, source, eventId);
        }

        public static void Warning(string message)
        {
            LoggerInstance.LogWarning(message);
        }

        public static void Warning(string message, Guid activityId)
        {
            LoggerInstance.LogWarning(message, activityId);
        }

        public static void Warning(string message, int eventId)
        {
            LoggerInstance.LogWarning(message, eventId);
        }

        public static void Warning(string message, string source)
        {
            LoggerInstance.LogWarning(message, source);
        }

        public static void Info(string message)
        {
            LoggerInstance.LogInfo(message);
        }

        public static void Info(string message, Guid activityId)
        {
            LoggerInstance.LogInfo(message, activityId);
        }

        public static void Info(string message, int eventId)
        {
            LoggerInstance.LogInfo(message, eventId);
        }

        public static void Info(string message, string source)
        {
            LoggerInstance.LogInfo(message, source);
        }

        public static void ForceWarning(string message)
        {
            LoggerInstance.ForceLogWarning(message);
        }

        public static void ForceWarning(string message, string source)
        {
            LoggerInstance.ForceLogWarning(message, source);
        }

        public static void ForceInfo(string message)
        {
            LoggerInstance.ForceLogInfo(message);
        }

        public static void ForceInfo(string message, string source)
        {
            LoggerInstance.ForceLogInfo(message, source);
        }

        public static void ForceInfo(string message, int eventId)
        {
            LoggerInstance.ForceLogInfo(message, eventId);
        }

        public static void Exception(Exception e)
        {
            LoggerInstance.LogException(e);
        }

        public static void Exception(Exception e, int eventId)
        {
            LoggerInstance.LogException(e, eventId);
        }

        public static void Exception(Exception e, string source)
        {
            LoggerInstance.LogException(e, source);
        }

        public static void Exception(Exception e, string source, int eventId)
        {
            LoggerInstance.LogException(e, source, eventId);
        }
    }
}
