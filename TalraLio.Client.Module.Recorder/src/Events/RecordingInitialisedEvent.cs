namespace TalraLio.Client.Module.Recorder.Events
{
    using Microsoft.Practices.Prism.PubSubEvents;

    /// <summary>
    /// Represents a publish subscribe event which indicates that a recording has been initialised.
    /// <see cref="PubSubEvent{TPayload}" />
    /// </summary>
    public class RecordingInitialisedEvent : PubSubEvent<RecordingInitialisedEventArgs>
    {
    }
}
