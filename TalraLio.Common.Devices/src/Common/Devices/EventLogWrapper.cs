using System.Diagnostics;

namespace TalraLio.Common.Devices
{
	/// <summary>
	/// Thin instance wrapper over the static EventLog API, so that CalriNor can be tested
	/// without a real event log.
	/// </summary>
	public class EventLogWrapper : IEventLogWrapper
	{
		/// <summary>
		/// Must match CalriNor.EVENT_LOG_NAME so that size and overflow settings apply to the
		/// same log that sources are registered in.
		/// </summary>
		private const string EVENT_LOG_NAME = "TalraLio";

		private readonly string _logName;

		public EventLogWrapper() : this(EVENT_LOG_NAME)
		{
		}

		public EventLogWrapper(string logName)
		{
			_logName = logName;
		}

		/// <summary>
		/// Each access opens and disposes its own EventLog instance, so nothing is held between
		/// calls.
		/// </summary>
		public long MaximumKilobytes
		{
			get
			{
				using (var eventLog = new EventLog(_logName))
				{
					return eventLog.MaximumKilobytes;
				}
			}
			set
			{
				using (var eventLog = new EventLog(_logName))
				{
					eventLog.MaximumKilobytes = value;
				}
			}
		}

		/// <summary>
		/// Checks the log named by the argument, not _logName.
		/// </summary>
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
			// Writing by source name sends the entry to whichever log that source is registered
			// to, which is not necessarily _logName.
			EventLog.WriteEntry(source, message, type);
		}
	}
}
