using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Text;
using Microsoft.Win32;

namespace TalraLio.Common.Devices
{
	/// <summary>
	/// Handles event logging functionality for TalraLio applications.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class CalriNor : ICalriNor
	{
		#region Constants and Enumerations

		/// <summary>
		/// Default log source for TalraLio applications
		/// </summary>
		public const string DEFAULT_SOURCE = "TalraLio General";

		/// <summary>
		/// TalraLio application logging level - determines which events are logged
		/// and which aren't.
		/// </summary>
		public enum Level
		{
			/// <summary>
			/// Log errors.
			/// </summary>
			LOG_ERRORS = 1,

			/// <summary>
			/// Log errors and warnings.
			/// </summary>
			LOG_WARNINGS = 2,

			/// <summary>
			/// Log errors, warnings and info messages.
			/// </summary>
			LOG_INFO = 3,
		}

		/// <summary>
		/// Name of the event log that messages are written to.
		/// </summary>
		public const string EVENT_LOG_NAME = "TalraLio";

		#endregion

		/// <summary>
		/// Supplied by the constructor and used for every log operation, so tests can pass a
		/// substitute that never touches the real Windows event log.
		/// </summary>
		private readonly IEventLogWrapper _eventLogWrapper;
		private string _sourceName;

		/// <summary>
		/// Get and set the logger for the applicaton.
		/// </summary>
		public static ICalriNor LoggerInstance { private get; set; }

		/// <summary>
		/// Gets the default instance of the event logger.
		/// </summary>
		public TraceSource TraceSource { get; private set; }

		/// <summary>
		/// The level at which the logger should log, should be set to the same level
		/// as the TalraLio application the event logger is being called from.
		/// </summary>
		public Level LogLevel { get; set; }

		/// <summary>
		///  Default event source to log, should be specified in each TalraLio application
		///  to give a more meaningful indication of which application an event log entry
		///  came from.
		/// </summary>
		public string LogSource
		{
			get => _sourceName;
			// Replaces the trace source on every assignment, so trace output always goes under the
			// current source name. Anything still holding the old TraceSource keeps writing under
			// the old name.
			set
			{
				_sourceName = value;
				this.TraceSource = new TraceSource(_sourceName);
			}
		}

		/// <summary>
		/// initialize the application event log
		/// </summary>
		public CalriNor() : this(new EventLogWrapper())
		{
		}

		/// <summary>
		/// Initializes the event log wrapper.
		/// </summary>
		/// <param name="eventLogWrapper">The event log wrapper.</param>
		public CalriNor(IEventLogWrapper eventLogWrapper)
		{
			_eventLogWrapper = eventLogWrapper;

			// Set through the property rather than the field so that TraceSource is never null
			// before the first message is traced.
			LogSource = DEFAULT_SOURCE;
			// Starts at the strictest level, so only errors are written until a caller raises
			// LogLevel.
			LogLevel = Level.LOG_ERRORS;

			// Creating sources and changing log policy can fail when the process lacks rights.
			// Failures are swallowed so that building a logger never throws and logging stays
			// usable.
			try
			{
				// Tests whether the TalraLio log exists rather than whether this source does. Once
				// the log exists, other sources are registered on demand in LogMessage.
				if (!_eventLogWrapper.Exists(EVENT_LOG_NAME))
				{
					_eventLogWrapper.CreateEventSource(LogSource, EVENT_LOG_NAME);
				}

				// set new log policies
				_eventLogWrapper.ModifyOverflowPolicy(OverflowAction.OverwriteAsNeeded, 0);
				// The maximum size is given in kilobytes, so 16384 KB is 16 MB. Together with
				// OverwriteAsNeeded, the oldest entries are dropped once the log is full.
				_eventLogWrapper.MaximumKilobytes = 16384; // 16Mb
			}
			catch
			{
			}
		}

		/// <summary>
		/// Log an error event using the default source
		/// </summary>
		/// <param name="message">The message to log</param>
		public void LogError(string message)
		{
			this.LogError(message, this.LogSource);
		}

		/// <summary>
		/// Log an error event.
		/// </summary>
		/// <param name="message">The message to log</param>
		/// <param name="source">Optional source of the message</param>
		public void LogError(string message, string source)
		{
			if (this.LogLevel >= Level.LOG_ERRORS)
			{
				// The last argument adds the caller's file, line and method to the entry text.
				this.LogMessage(message, source, EventLogEntryType.Error, true);
			}
		}

		/// <summary>
		/// Log an exception using the default source
		/// </summary>
		/// <param name="error">The exception to log</param>
		public void LogException(Exception error)
		{
			this.LogException(error, this.LogSource);
		}

		/// <summary>
		/// Log an exception.
		/// </summary>
		/// <param name="error">The exception to log</param>
		/// <param name="source">Optional source of the exception</param>
		public void LogException(Exception error, string source)
		{
			if (this.LogLevel >= Level.LOG_ERRORS)
			{
				// No caller details are added, because the exception's own stack trace already
				// locates the failure. A null error throws here, before LogMessage's exception
				// guard.
				this.LogMessage(error.ToString(), source, EventLogEntryType.Error, false);
			}
		}

		/// <summary>
		/// Log an exception with details of where it occurred 
		/// </summary>
		/// <param name="error">The exception to log</param>
		/// <param name="message">General information about the operation being
		/// attempted when the exception occurred.</param>
		/// <param name="source">Optional source of the exception</param>
		public void LogException(Exception error, string message, string source)
		{
			if (this.LogLevel >= Level.LOG_ERRORS)
			{
				// The message comes first, then a blank line, then the full exception text
				// including its stack trace.
				this.LogMessage(string.Format("{0}\n\n{1}", message, error),
					source, EventLogEntryType.Error, true);
			}
		}

		/// <summary>
		/// Log a warning event using the default source
		/// </summary>
		/// <param name="message">The message to log</param>
		public void LogWarning(string message)
		{
			this.LogWarning(message, this.LogSource);
		}

		/// <summary>
		/// Log a warning event.
		/// </summary>
		/// <param name="message">The message to log</param>
		/// <param name="source">Optional source of the message</param>
		public void LogWarning(string message, string source)
		{
			if (this.LogLevel >= Level.LOG_WARNINGS)
			{
				this.LogMessage(message, source, EventLogEntryType.Warning, true);
			}
		}

		/// <summary>
		/// Log an information message using the default source
		/// </summary>
		/// <param name="message">The message to log</param>
		public void LogInfo(string message)
		{
			LogInfo(message, this.LogSource);
		}

		/// <summary>
		/// Log an informational event.
		/// </summary>
		/// <param name="message">The message to log</param>
		/// <param name="source">Optional source of the message</param>
		public void LogInfo(string message, string source)
		{
			if (this.LogLevel >= Level.LOG_INFO)
			{
				this.LogMessage(message, source, EventLogEntryType.Information, true);
			}
		}

		/// <summary>
		/// Always log the given information message using the default source, bypassing
		/// the normal log level mechanism. Since this will always output the information
		/// message, it should never be used indiscrimitly.
		/// </summary>
		/// <param name="message">The message to log</param>
		public void ForceLogInfo(string message)
		{
			this.ForceLogInfo(message, this.LogSource);
		}

		/// <summary>
		/// Always log the given information message, bypassing
		/// the normal log level mechanism. Since this will always output the information
		/// message, it should never be used indiscrimitly.
		/// </summary>
		/// <param name="message">The message to log</param>
		/// <param name="source">The source of the message</param>
		public void ForceLogInfo(string message, string source)
		{
			// No LogLevel check, so this is written even at LOG_ERRORS.
			this.LogMessage(message, source, EventLogEntryType.Information, true);
		}

		/// <summary>
		/// Always log the given worning message using the default source, bypassing
		/// the normal log level mechanism. Since this will always output the information
		/// message, it should never be used indiscrimitly.
		/// </summary>
		/// <param name="message">The message to log</param>
		public void ForceLogWarning(string message)
		{
			this.ForceLogWarning(message, this.LogSource);
		}

		/// <summary>
		/// Always log the given worning message, bypassing
		/// the normal log level mechanism. Since this will always output the information
		/// message, it should never be used indiscrimitly.
		/// </summary>
		/// <param name="message">The message to log</param>
		/// <param name="source">The source of the message</param>
		public void ForceLogWarning(string message, string source)
		{
			this.LogMessage(message, source, EventLogEntryType.Warning, true);
		}

		/// <summary>
		/// Logs a message to the event log, creating the source and log if necessary.
		/// Errors will be logged under the appropriate source or in the default log if
		/// this fails.
		/// </summary>
		/// <param name="message">Message to log</param>
		/// <param name="source">Event source for logged message</param>
		/// <param name="type">Type of message to log (error, warning or info)</param>
		/// <param name="includeCallStack">Whether to include the file and line of the call</param>
		private void LogMessage(string message, string source,
			EventLogEntryType type, bool includeCallStack)
		{
			// Logging must never throw into the caller, so any failure in writing or tracing is
			// swallowed and the message is lost.
			try
			{
				try
				{
					// If the source check or creation fails, for example without admin rights, the
					// entry falls back to DEFAULT_SOURCE. It is still written even if that source
					// could not be registered either.
					if (!_eventLogWrapper.SourceExists(source))
					{
						_eventLogWrapper.CreateEventSource(source, EVENT_LOG_NAME);
					}
				}
				catch
				{
					source = DEFAULT_SOURCE;
				}

				// The caller details are placed on a new line after the message, for example "Disk
				// full" followed by "< Foo.cs, 42, Save >".
				if (includeCallStack)
				{
					System.Text.StringBuilder sb = new StringBuilder();
					sb.AppendFormat("{0}{1}{2}", message, Environment.NewLine,
						this.GetFileAndLine());
					_eventLogWrapper.WriteEntry(source, sb.ToString(), type);
				}
				else
				{
					_eventLogWrapper.WriteEntry(source, message, type);
				}

				// Tracing happens only after the event log write succeeds. If WriteEntry throws,
				// the message is not traced either.
				TraceMessage(message, type);
			}
			catch
			{
			}
		}

		private void TraceMessage(string message, EventLogEntryType type)
		{
			this.TraceSource.TraceEvent(MapEventLogTypeToTraceType(type),
				0, message);
		}

		/// <summary>
		/// Any entry type other than Error or Warning, including the audit types, is traced as
		/// Information.
		/// </summary>
		private TraceEventType MapEventLogTypeToTraceType(EventLogEntryType type)
		{
			var traceType = TraceEventType.Information;
			switch (type)
			{
				case EventLogEntryType.Error:
					traceType = TraceEventType.Error;
					break;
				case EventLogEntryType.Warning:
					traceType = TraceEventType.Warning;
					break;
			}

			return traceType;
		}

		/// <summary>
		/// Geta the current file and line number for logging purposes
		/// </summary>
		/// <returns>The current filename and line number</returns>
		private string GetFileAndLine()
		{
			// Despite its name, this flag is true when file information IS available, that is when
			// symbols are present. It then chooses between the "file, line, method" format and the
			// "method only" format.
			bool symbolsStripped = false;
			// start with 1 frame up, so we skip this function
			StackFrame frame = new StackFrame(1, true);
			try
			{
				// try to get file info, this will fail if we don't have symbols
				if (frame.GetFileName() != null)
				{
					symbolsStripped = true;
				}
			}
			catch
			{
			}

			// Frame 1 is this method's caller, LogMessage. The search starts at frame 2 and stops
			// before frame 8, so at most six frames are checked.
			int i = 2; // skip this function
			try
			{
				// iterate up no more than 6 more frames
				for (; i < 8; i++)
				{
					frame = new StackFrame(i, true);

					// A frame past the top of the stack has no method, and the exception this
					// throws ends the search with "< Unknown >".
					string strMethodName = frame.GetMethod().Name;

					if (symbolsStripped)
					{
						try
						{
							// A frame without a file name throws here. The catch then switches to
							// method-only output for this frame and all later ones.
							string strTempFileName = frame.GetFileName().ToLower();
							if (strTempFileName != null)
							{
								// skip EventLogger.cs or Exception.cs
								string fileName = Path.GetFileName(strTempFileName);
								// A frame is skipped when its method name looks like a logging
								// wrapper. Names are matched by prefix, so a user method called,
								// for example, "LoginUser" is skipped too.
								if (!string.IsNullOrEmpty(fileName) &&
									String.Compare(fileName, "EventLogger.cs", true) != 0 &&
									String.Compare(fileName, "Exception.cs", true) != 0 &&
									!this.IsLoggingMethod(strMethodName))
								{
									int lineNumber = frame.GetFileLineNumber();
									return "< " + fileName + ", " + lineNumber + ", " +
										strMethodName + " >";
								}
							}
							else
							{
								symbolsStripped = false;
							}
						}
						catch
						{
							symbolsStripped = false;
						}
					}

					// When no file information is available, the first frame whose method is not a
					// logging wrapper is reported by method name only.
					if (!symbolsStripped && !this.IsLoggingMethod(strMethodName))
					{
						return "< " + strMethodName + " >";
					}
				}
			}
			catch
			{
			}

			// Returned when all six frames belong to logging wrappers or the stack could not be
			// read.
			return "< Unknown >";
		}

		/// <summary>
		/// Returns whether or not the specified method is one of the logging
		/// wrappers or not
		/// </summary>
		/// <param name="methodName">the name of the method to check</param>
		/// <returns>True if is one of the logging wrappers, false if not</returns>
		public bool IsLoggingMethod(string methodName)
		{
			// Returns true for null names and for constructors, so both are treated as wrapper
			// frames and skipped. The "LogError", "LogWarning" and "LogInfo" prefixes are already
			// covered by "Log".
			if (methodName != null &&
				!(methodName.StartsWith("Log") ||
				methodName.StartsWith("Info") ||
				methodName.StartsWith("Warning") ||
				methodName.StartsWith("Error") ||
				methodName.StartsWith("ForceLog") ||
				methodName.StartsWith("LogError") ||
				methodName.StartsWith("LogWarning") ||
				methodName.StartsWith("LogInfo") ||
				String.Compare(methodName, ".ctor", true) == 0))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Gets or sets the logging level
		/// </summary>
		public static CalriNor.Level OutputLevel
		{
			get
			{
				// ensure logger exists
				InitialiseTheLogger();

				// The static members all act on one shared LoggerInstance. A caller may replace it
				// by assigning its own ICalriNor first.
				return LoggerInstance.LogLevel;
			}
			set
			{
				// ensure logger exists
				InitialiseTheLogger();

				LoggerInstance.LogLevel = value;
			}
		}

		/// <summary>
		/// Gets or sets the default log source
		/// </summary>
		public static string DefaultSource
		{
			get
			{
				// ensure logger exists
				InitialiseTheLogger();

				return LoggerInstance.LogSource;
			}
			set
			{
				// ensure logger exists
				InitialiseTheLogger();

				LoggerInstance.LogSource = value;
			}
		}

		/// <summary>
		/// Gets the default TraceSource
		/// </summary>
		public static TraceSource DefaultTrace
		{
			get
			{
				// ensure logger exists
				InitialiseTheLogger();

				return LoggerInstance.TraceSource;
			}
		}

		/// <summary>
		/// Log an error message under the default source.
		/// </summary>
		/// <param name="message">The error message to log</param>
		public static void Error(string message)
		{
			// ensure logger exists
			InitialiseTheLogger();

			LoggerInstance.LogError(message);
		}

		/// <summary>
		/// Log an error message
		/// </summary>
		/// <param name="message">The error message to log</param>
		/// <param name="source">The source of the error message.</param>
		public static void Error(string message, string source)
		{
			// ensure logger exists
			InitialiseTheLogger();

			LoggerInstance.LogError(message, source);
		}

		/// <summary>
		/// Log a warning message under the default source.
		/// </summary>
		/// <param name="message">The error message to log</param>
		public static void Warning(string message)
		{
			// ensure logger exists
			InitialiseTheLogger();

			LoggerInstance.LogWarning(message);
		}

		/// <summary>
		/// Log a warning message
		/// </summary>
		/// <param name="message">The error message to log</param>
		/// <param name="source">The source of the error message.</param>
		public static void Warning(string message, string source)
		{
			// ensure logger exists
			InitialiseTheLogger();

			LoggerInstance.LogWarning(message, source);
		}

		/// <summary>
		/// Log an information message under the default source.
		/// </summary>
		/// <param name="message">The information message to log</param>
		public static void Info(string message)
		{
			// ensure logger exists
			InitialiseTheLogger();

			LoggerInstance.LogInfo(message);
		}

		/// <summary>
		/// Log an information message
		/// </summary>
		/// <param name="message">The information message to log</param>
		/// <param name="source">The source of the error information.</param>
		public static void Info(string message, string source)
		{
			// ensure logger exists
			InitialiseTheLogger();

			LoggerInstance.LogInfo(message, source);
		}

		/// <summary>
		/// Always log a warning message under the default source, bypassing the log level.
		/// </summary>
		/// <param name="message">The warning message to log</param>
		public static void ForceWarning(string message)
		{
			// ensure logger exists
			InitialiseTheLogger();

			LoggerInstance.ForceLogWarning(message);
		}

		/// <summary>
		/// Always log a warning message, bypassing the log level.
		/// </summary>
		/// <param name="message">The warning message to log</param>
		/// <param name="source">The source of the warning message.</param>
		public static void ForceWarning(string message, string source)
		{
			// ensure logger exists
			InitialiseTheLogger();

			LoggerInstance.ForceLogWarning(message, source);
		}

		/// <summary>
		/// Always log an information message under the default source, bypassing the log level.
		/// </summary>
		/// <param name="message">The information message to log</param>
		public static void ForceInfo(string message)
		{
			// ensure logger exists
			InitialiseTheLogger();

			LoggerInstance.ForceLogInfo(message);
		}

		/// <summary>
		/// Always log an information message, bypassing the log level.
		/// </summary>
		/// <param name="message">The information message to log</param>
		/// <param name="source">The source of the information message.</param>
		public static void ForceInfo(string message, string source)
		{
			// ensure logger exists
			InitialiseTheLogger();

			LoggerInstance.ForceLogInfo(message, source);
		}

		/// <summary>
		/// Log an exception under the default source.
		/// </summary>
		/// <param name="e">Exception to log</param>
		public static void Exception(Exception e)
		{
			// ensure logger exists
			InitialiseTheLogger();

			LoggerInstance.LogException(e);
		}

		/// <summary>
		/// Log an exception
		/// </summary>
		/// <param name="e">Exception to log</param>
		/// <param name="source">The source of the exception</param>
		public static void Exception(Exception e, string source)
		{
			// ensure logger exists
			InitialiseTheLogger();

			LoggerInstance.LogException(e, source);
		}

		/// <summary>
		/// Initialise the default logging instance if required
		/// </summary>
		private static void InitialiseTheLogger()
		{
			// create the default logger if it doesn't already exist
			if (LoggerInstance == null)
			{
				// This lazy creation has no lock, so concurrent first calls may each build a
				// logger and the last assignment wins.
				LoggerInstance = new CalriNor();
			}
		}

	}
}
