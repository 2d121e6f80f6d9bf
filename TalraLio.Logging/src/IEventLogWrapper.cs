/*
 * Lists the event log operations CalriNor needs, so a substitute can replace the real event log.
 * MaximumKilobytes and ModifyOverflowPolicy act on one log chosen by the implementation.
 */
using System.Diagnostics;

namespace TalraLio.Logging
{
    internal interface IEventLogWrapper
    {
        #region Public Properties

        long MaximumKilobytes { get; set; }

        #endregion

        #region Public Methods

        bool Exists(string logName);
        bool SourceExists(string source);
        void CreateEventSource(string source, string logName);
        void ModifyOverflowPolicy(OverflowAction action, int retentionDays);
        void WriteEntry(string source, string message, EventLogEntryType type);
        void WriteEntry(string source, string message, EventLogEntryType type, int eventID);

        #endregion
    }
}
