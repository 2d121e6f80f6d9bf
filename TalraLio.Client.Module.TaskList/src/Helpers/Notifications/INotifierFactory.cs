using System.Collections.Generic;

namespace TalraLio.Client.Module.TaskList.Helpers.Notifications
{
    /// <summary>
    /// This interface defines a dictionary of notifies
    /// </summary>
    public interface INotifierFactory
    {
        /// <summary>
        /// One notify client per notifier type.
        /// </summary>
        Dictionary<Notifier, INotifyClient> Notifiers { get; }
    }
}
