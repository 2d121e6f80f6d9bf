namespace TalraLio.Client.Module.Recorder.Events
{
    using Microsoft.Practices.Prism.PubSubEvents;

    /// <summary>
    /// Represents a publish subscribe event which indicates that a calendar has been closed.
    /// <see cref="PubSubEvent{TPayload}" />
    /// </summary>
    /// <remarks>
    /// This is used to inform the XLog and LView viewmodels that the calendar has been closed and that, when TAB is hit with
    /// focus in the column's filter box, a logs item should be selected.
    /// </remarks>
    public class CalendarClosedEvent : PubSubEvent<CalendarClosedEventArgs>
    {
    }
}
