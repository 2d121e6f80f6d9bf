/*
 * Relays session connection status changes onto the event aggregator. After Monitor is called,
 * each change from the session is stored in CurrentStatus and then republished as a
 * ConnectionStatusChangedEvent carrying that status.
 */
using Microsoft.Practices.Prism.PubSubEvents;

using TalraLio.Client.API;
using TalraLio.Client.Common.Infrastructure.Events;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class ConnectionMonitor : IConnectionMonitor
    {
        private readonly ISession _session;
        private readonly IEventAggregator _eventAggregator;

        public ConnectionMonitor(ISession session, IEventAggregator eventAggregator)
        {
            _session = session;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Keeps its default value until the first change arrives after Monitor; it is never read
        /// from the session itself.
        /// </summary>
        public ConnectionStatus CurrentStatus { get; set; }

        public void Monitor()
        {
            // Each call adds another handler, so calling Monitor twice publishes every change
            // twice.
            _session.ConnectionStatusChanged += SessionOnConnectionStatusChanged;
        }

        private void SessionOnConnectionStatusChanged(object sender, API.Comms.Session.ConnectionStatusChangedArgs args)
        {
            CurrentStatus = args.ConnectionStatus;
            _eventAggregator.GetEvent<ConnectionStatusChangedEvent>().Publish(new ConnectionStatusChangedEventArgs(CurrentStatus));
        }
    }
}
