/*
 * Abstracts event log existence checks, source registration, size and overflow settings, and
 * writing typed entries under a source.
 */
using System.Diagnostics;

namespace TalraLio.Common.Devices
{
    public interface IEventLogWrapper
    {
        long MaximumKilobytes { get; set; }
        bool Exists(string logName);
        bool SourceExists(string source);
        void CreateEventSource(string source, string logName);
        void ModifyOverflowPolicy(OverflowAction action, int retentionDays);
        void WriteEntry(string source, string message, EventLogEntryType type);
    }
}
