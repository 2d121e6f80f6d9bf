/*
 * Turns a ShutdownEvent published on the event aggregator into a shutdown of the wrapped
 * application. The same shutdown can also be started directly through ForceShutdown.
 */
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Events;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Module.Lifecycle.Application
{
    public class ApplicationStateManager : IApplicationStateManager
    {
        private readonly IApplicationWrapper _application;
        private readonly IEventAggregator _eventAggregator;

        public ApplicationStateManager(IApplicationWrapper application, IEventAggregator eventAggregator)
        {
            _application = application;
            _eventAggregator = eventAggregator;
        }

        public void Initialise()
        {
            // Nothing is subscribed until this runs, so shutdown requests published earlier are
            // not seen. Each call adds another subscription.
            _eventAggregator.GetEvent<ShutdownEvent>().Subscribe(OnShutdownRequested);
        }

        public void ForceShutdown()
        {
            _application.Shutdown();
        }

        /// <summary>
        /// The event arguments are ignored, so any published ShutdownEvent shuts the application
        /// down.
        /// </summary>
        private void OnShutdownRequested(ShutdownEventArgs args)
        {
            ForceShutdown();
        }
    }

    public interface IApplicationStateManager
    {
        void Initialise();
        void ForceShutdown();
    }
}
