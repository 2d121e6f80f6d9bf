using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Event Args for the SplitClosedEvent
    /// </summary>
    public class SplitClosedEventArgs
    {
    }

    /// <summary>
    /// Raised when the recorder splits window has been closed along with it's taskbar button.
    /// </summary>
    public class SplitClosedEvent : PubSubEvent<SplitClosedEventArgs>
    {
    }
}
