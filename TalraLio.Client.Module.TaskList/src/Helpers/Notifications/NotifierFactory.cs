using System.Collections.Generic;
using TalraLio.Client.API;
using TalraLio.NetCommon;

namespace TalraLio.Client.Module.TaskList.Helpers.Notifications
{
    /// <summary>
    /// Manages the Notifiers.
    /// </summary>
    public class NotifierFactory : INotifierFactory
    {
        private readonly Dictionary<Notifier, INotifyClient> _clientNotifiers;
            
        /// <summary>
        /// Default constructor of NotifierFactory
        /// </summary>
        /// <param name="session">The session to be used by the notifiers</param>
        /// <param name="taskNotificationDispatcher">The notification dispatcher</param>
        public NotifierFactory(ISession session, ITaskNotificationDispatcher taskNotificationDispatcher)
        {
            // One shared notifier per kind, built once, so its priority cache and event
            // subscriptions last as long as the factory does.
            _clientNotifiers = new Dictionary<Notifier, INotifyClient>
            {
                {Notifier.TaskAdded, new TasksAddedNotifier(session, taskNotificationDispatcher) }, 
                {Notifier.TaskEscalated, new EscalationNotifier(session, taskNotificationDispatcher) }      
            };
        }

        /// <summary>
        /// The notifiers.
        /// </summary>
        public Dictionary<Notifier, INotifyClient> Notifiers => _clientNotifiers;
    }
}
