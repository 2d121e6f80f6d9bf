/*
 * Passes event log operations straight to System.Diagnostics.EventLog. The members that act on a
 * named log open a new EventLog for the name given at construction and dispose it within the same
 * call. The source and entry members use the static EventLog methods with the names they are
 * passed.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Logging
{
    /// <summary>
    /// A thin pass-through to System.Diagnostics.EventLog so that CalriNor can be tested with
    /// a substitute.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class EventLogWrapper : IEventLogWrapper
    {
        /// <summary>
        /// Must match CalriNor.EVENT_LOG_NAME, because the overflow policy and size limit
        /// apply to this log.
        /// </summary>
        private const string EVENT_LOG_NAME = @"TalraLio";

        /// <summary>
        /// Used only by MaximumKilobytes and ModifyOverflowPolicy. The other members take their log
        /// or source names from their arguments.
        /// </summary>
        private readonly string _logName;

        public EventLogWrapper()
            : this(EVENT_LOG_NAME)
        {
        }

        public EventLogWrapper(string logName)
        {
            _logName = logName;
        }

        /// <summary>
        /// Both the getter and the setter open a separate EventLog, so no handle is kept between
        /// calls.
        /// </summary>
        public long MaximumKilobytes
        {
            get
            {
                using (EventLog eventLog = new EventLog(_logName))
                {
                    return eventLog.MaximumKilobytes;
                }
            }
            set
            {
                using (EventLog eventLog = new EventLog(_logName))
                {
                    eventLog.MaximumKilobytes = value;
                }
            }
        }

        public bool Exists(string logName)
        {
            return EventLog.Exists(logName);
        }

        public bool SourceExists(string source)
        {
            return EventLog.SourceExists(source);
        }

        public void CreateEventSource(string source, string logName)
        {
            EventLog.CreateEventSource(source, logName);
        }

        public void ModifyOverflowPolicy(OverflowAction action, int retentionDays)
        {
            using (EventLog eventLog = new EventLog(_logName))
            {
                eventLog.ModifyOverflowPolicy(action, retentionDays);
            }
        }

        public void WriteEntry(string source, string message, EventLogEntryType type)
        {
            EventLog.WriteEntry(source, message, type);
        }

        /// <summary>
        /// The eventID is stored with the entry; the CalriNor overloads that take no eventId pass
        /// 0.
        /// </summary>
        public void WriteEntry(string source, string message, EventLogEntryType type, int eventID)
        {
            EventLog.WriteEntry(source, message, type, eventID);
        }
    }
}
