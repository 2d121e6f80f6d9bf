using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.TaskList.Events
{
    /// <summary>
    /// Fires when folder subscription status is changed.
    /// </summary>
    public class FolderSubscriptionRightChangedEvent : PubSubEvent<FolderSubscriptionRightChangedEventArgs>
    {
    }
    
    /// <summary>
    /// Fires when folder subscription status is changed.
    /// </summary>
    public class FolderSubscriptionRightChangedEventArgs
    {
    }
}
