using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Event Args for the SplitOpenedEvent
    /// </summary>
    public class SplitOpenedEventArgs
    {
    }

    /// <summary>
    /// Raised when the recorder splits window has been be opened including it's taskbar button.
    /// </summary>
    public class SplitOpenedEvent : PubSubEvent<SplitOpenedEventArgs>
    {
    }
}
