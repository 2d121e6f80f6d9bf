namespace TalraLio.Client.Module.Recorder.Events
{
    /// <summary>
    /// Represents an event argument for when a calendar has been closed.
    /// </summary>
    public class CalendarClosedEventArgs
    {
    }
}
