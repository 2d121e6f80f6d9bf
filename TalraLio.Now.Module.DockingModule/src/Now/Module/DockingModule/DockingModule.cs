/*
 * Prism module that registers the docking services in Unity, starts the listener and region
 * provider, and rebuilds the regions whenever a ReturnToCenterEvent arrives. Listener and provider
 * are container-controlled singletons, so the provider injected into the listener is the same
 * instance kept here; detector, docker and screen wrapper are created anew per resolve.
 */
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Now.Infrastructure.Events;
using TalraLio.Now.Module.DockingModule.Interfaces;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.PubSubEvents;
using Unity; using Unity.Lifetime;

namespace TalraLio.Now.Module.DockingModule
{
    [Module(ModuleName = "DockingModule")]
    public class DockingModule : IModule
    {
        private readonly IUnityContainer _unityContainer;
        private readonly IEventAggregator _eventAggregator;
        private readonly IThreadOptionProvider _threadOptionProvider;
        private IDockingWindowListener _listener;
        private IDockingRegionProvider _regionProvider;

        public DockingModule(IUnityContainer container, IEventAggregator eventAggregator, IThreadOptionProvider threadOptionProvider)
        {
            _unityContainer = container;
            _eventAggregator = eventAggregator;
            _threadOptionProvider = threadOptionProvider;
        }

        public void Initialize()
        {
            // Registrations must come before the Resolve calls, since the listener's constructor
            // needs the provider, detector and docker.
            _unityContainer.RegisterType<IDockingWindowListener, DockingWindowListener>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<IDockingRegionProvider, DockingRegionProvider>(new ContainerControlledLifetimeManager());
            _unityContainer.RegisterType<IDockingDetector, DockingDetector>();
            _unityContainer.RegisterType<IDocker, Docker>();
            _unityContainer.RegisterType<IScreenWrapper, ScreenWrapper>();
            _listener = _unityContainer.Resolve<IDockingWindowListener>();
            _regionProvider = _unityContainer.Resolve<IDockingRegionProvider>();

            // Handled on the UI thread option; true keeps the subscription strongly referenced.
            _eventAggregator.GetEvent<ReturnToCenterEvent>().Subscribe(ReturnToCenterAction, _threadOptionProvider.UserInterface, true);

            // Listener first: its Initialise sets margin 50 and rebuilds the regions, then the
            // provider rebuilds them again with that margin.
            _listener.Initialise();
            _regionProvider.Initialise();
        }

        private void ReturnToCenterAction(ReturnToCenterEventArgs args)
        {
            _regionProvider.Initialise();
        }
    }
}
