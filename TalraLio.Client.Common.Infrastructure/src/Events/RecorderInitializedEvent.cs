using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Event Args for RecorderInitializedEvent
    /// </summary>
    public class RecorderInitializedEventArgs
    {
    }

    /// <summary>
    /// Raised when a BigRecord Instance has been initialised
    /// </summary>
    public class RecorderInitializedEvent : PubSubEvent<RecorderInitializedEventArgs>
    {
    }
}
