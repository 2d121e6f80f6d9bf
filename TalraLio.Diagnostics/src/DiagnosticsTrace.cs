/*
 * Holds one process-wide TraceSource and routes levelled messages and activity transfers through
 * it, always with event id 0. Initialise must run first. Until then every write and the TraceLevel
 * setter do nothing, and the getter returns an empty string. Activity calls change
 * Trace.CorrelationManager.ActivityId, so later events carry the current activity.
 */
using System;
using System.Diagnostics;

namespace TalraLio.Diagnostics
{
	public static class DiagnosticsTrace
    {
        public static TraceSource TraceSource { get; set; }

        public static void Initialise(string sourceName)
        {
            // Only the first call creates the source, and later calls keep it even if they pass
            // another name. The default filter passes critical, error, warning and
            // activity-tracing events.
            if (TraceSource == null)
            {
                TraceSource = new TraceSource(sourceName,
                    SourceLevels.Warning | SourceLevels.ActivityTracing);
            }
        }

        public static void Error(string message)
        {
            TraceEvent(TraceEventType.Error, message);
        }

        public static void Warning(string message)
        {
            TraceEvent(TraceEventType.Warning, message);
        }

        public static void Information(string message)
        {
            TraceEvent(TraceEventType.Information, message);
        }

        public static void Debug(string message)
        {
            TraceEvent(TraceEventType.Verbose, message);
        }

        public static TraceTransfer TraceActivity(string message)
        {
            // Captures the current activity id before the TraceTransfer constructor switches to a
            // new one, so Dispose can return to it.
            return new TraceTransfer(message, Trace.CorrelationManager.ActivityId);
        }

        public static void TraceTransfer(string message, Guid activityId, bool startTransfer)
        {
            const int eventId = 0;
            if (TraceSource != null)
            {
                // On start, the transfer record is written under the old activity and the Start
                // event under the new one. Stop reverses this, so Stop is logged before the
                // activity is left.
                if (startTransfer)
                {
                    TraceSource.TraceTransfer(eventId, "Transferring...", activityId);
                    Trace.CorrelationManager.ActivityId = activityId;

                    TraceSource.TraceEvent(TraceEventType.Start, eventId, message);
                }
                else
                {
                    TraceSource.TraceEvent(TraceEventType.Stop, eventId, message);
                    TraceSource.TraceTransfer(eventId, "Transferring...", activityId);
                    Trace.CorrelationManager.ActivityId = activityId;
                }
            }
        }

        private static void TraceEvent(TraceEventType eventType, string message)
        {
            const int eventId = 0;
            if (TraceSource != null)
            {
                TraceSource.TraceEvent(eventType, eventId, message);
            }
        }

        public static string TraceLevel
        {
            get
            {
                var level = "";
                if (TraceSource != null)
                {
                    level = TraceSource.Switch.Level.ToString();
                }

                return level;
            }
            set
            {
                // An unrecognised level name is ignored and the current switch stays in place.
                if (TraceSource != null && TraceLevelIsValid(value))
                {
                    TraceSource.Switch = new SourceSwitch("", value);
                }
            }
        }

        /// <summary>
        /// Reading Level parses the value against SourceLevels names such as "Verbose" or
        /// "Warning". An unknown name throws, and that is reported as false.
        /// </summary>
        private static bool TraceLevelIsValid(string value)
        {
            var context = false;
            var traceSwitch = new SourceSwitch("", value);
            try
            {
                SourceLevels traceSourceLevels = traceSwitch.Level;
                context = true;
            }
            catch (Exception)
            {
            }

            return context;
        }
    }
}
