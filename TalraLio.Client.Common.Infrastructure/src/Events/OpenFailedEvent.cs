using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Event Args for the OpenFailedEvent
    /// </summary>
    public class OpenFailedEventArgs
    {
    }

    /// <summary>
    /// Raised when a selected Client Application path cannot be opened
    /// </summary>
    public class OpenFailedEvent : PubSubEvent<OpenFailedEventArgs>
    {
    }
}
