/*
 * Prism pub-sub event whose payload carries one ConnectionStatus value, set once in the
 * constructor.
 */
using TalraLio.Client.API;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public class ConnectionStatusChangedEvent : PubSubEvent<ConnectionStatusChangedEventArgs>
    {
    }

    public class ConnectionStatusChangedEventArgs
    {
        public ConnectionStatusChangedEventArgs(ConnectionStatus status)
        {
            Status = status;
        }

        /// <summary>
        /// The private setter keeps the status fixed after the args are created.
        /// </summary>
        public ConnectionStatus Status { get; private set; }
    }
}
