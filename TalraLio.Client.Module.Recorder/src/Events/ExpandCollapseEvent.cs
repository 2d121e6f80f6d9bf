namespace TalraLio.Client.Module.Recorder.Events
{
    using Microsoft.Practices.Prism.PubSubEvents;

    /// <summary>
    /// Represents a publish subscribe event which indicates when the expand/collapse state of a ribbon has
    /// been changed.
    /// <see cref="PubSubEvent{TPayload}" />
    /// </summary>
    public class ExpandCollapseEvent : PubSubEvent<ExpandCollapseEventArgs>
    {
    }
}
