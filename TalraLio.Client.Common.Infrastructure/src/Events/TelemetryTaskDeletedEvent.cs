using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Holds information relating to the telemetry task deleted event.
    /// </summary>
    public class TelemetryTaskDeletedEventArgs
    {
    }

    /// <summary>
    /// Generated when the deleted task is sent to the telemetry pipeline.
    /// </summary>
    public class TelemetryTaskDeletedEvent : PubSubEvent<TelemetryTaskDeletedEventArgs>
    {
    }
}
