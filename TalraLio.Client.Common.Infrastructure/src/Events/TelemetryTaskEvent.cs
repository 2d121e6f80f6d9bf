using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.API.Model;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Holds information relating to the telemetry task send event
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TelemetryTaskEventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="task"> Task to be sent</param>
        /// <param name="properties"> The properties necessary for sending telemetry</param>
        public TelemetryTaskEventArgs(Task task = null, IDictionary<string, string> properties = null)
        {
            // Both arguments default to null, so subscribers can get args with no task and no
            // properties and must check each before use.
            Task = task;
            // The caller's dictionary reference is kept, so later changes the publisher makes to
            // it are seen by subscribers.
            Properties = properties;
        }

        /// <summary>
        /// The Task to be sent for telemetry
        /// </summary>
        public Task Task { get; private set; }

        /// <summary>
        /// Gets the properties for telemetry
        /// </summary>
        public IDictionary<string, string> Properties { get; private set; }
    }

    /// <summary>
    /// Holds information relating to the telemetry task send event
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TelemetryTaskSendEventArgs : TelemetryTaskEventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="task">The task to be sent</param>
        /// <param name="properties">the properties for telementry</param>
        public TelemetryTaskSendEventArgs(Task task = null, IDictionary<string, string> properties = null)
            : base(task, properties)
        {
        }
    }

    /// <summary>
    /// Generated when a task should be sent to the telemetry pipeline.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TelemetryTaskSendEvent : PubSubEvent<TelemetryTaskSendEventArgs>
    {
    }
}
