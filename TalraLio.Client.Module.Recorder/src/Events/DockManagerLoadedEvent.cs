namespace TalraLio.Client.Module.Recorder.Events
{
    using System.Diagnostics.CodeAnalysis;
    using Microsoft.Practices.Prism.PubSubEvents;

    /// <summary>
    /// Represents a publish subscribe event which indicates when the dock is done loading.
    /// <see cref="PubSubEvent{TPayload}" />
    /// </summary>
    /// <remarks>
    /// Stop the adding of the logs data grid to the dock if the hardware is not available.
    /// </remarks>
    [ExcludeFromCodeCoverage]
    public class DockManagerLoadedEvent : PubSubEvent<DockManagerLoadedEventArgs>
    {
    }
}
