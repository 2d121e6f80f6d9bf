/*
 * Prism module that wires up the client's startup and shutdown behaviour. It requires an IShell
 * registration and fills in default registrations for the lifecycle services. It registers the
 * state and window managers as single container-held instances and then starts everything in
 * order. The state and window managers subscribe to shutdown and login events, the connection
 * monitor starts, and the background loader then runs every registered preloader and is awaited.
 */
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Unity;
using TalraLio.Client.Common.Module.Lifecycle.Application;
using TalraLio.Client.Common.Module.Lifecycle.Preloading;
using Microsoft.Practices.Prism.Modularity;
using Unity;
using Unity.Lifetime;
using System;
using System.Collections.Generic;

namespace TalraLio.Client.Common.Module.Lifecycle
{
    [Module(ModuleName = "LifecycleModule")]
    public class LifecycleModule : IModule
    {
        private readonly IUnityContainer _container;
        private readonly IConnectionMonitor _connectionMonitor;

        public LifecycleModule(IUnityContainer container, IConnectionMonitor connectionMonitor)
        {
            _container = container;
            _connectionMonitor = connectionMonitor;
        }

        public async void Initialize()
        {
            // This check comes first, so a missing shell fails before any registration is made.
            // WindowManager needs IShell when it is resolved.
            if (!_container.IsRegistered(typeof(IShell)))
            {
                throw new ApplicationException("Registration of the IShell interface is required for this module.");
            }

            _container.RegisterTypeIfMissing(typeof(IApplicationWrapper), typeof(ApplicationWrapper), false);
            _container.RegisterTypeIfMissing(typeof(IThreadOptionProvider), typeof(ThreadOptionProvider), false);
            _container.RegisterTypeIfMissing(typeof(IBackgroundLoader), typeof(BackgroundLoader), false);
            // Maps the list to a List built from the enumerable, so Unity injects every registered
            // IPreloader (Unity 5 would build a mapped array through its int constructor); with
            // none registered the list is empty.
            _container.RegisterTypeIfMissing(typeof(IList<IPreloader>), typeof(List<IPreloader>), false);
            _container.RegisterTypeIfMissing(typeof(IConfigEditor), typeof(ConfigEditor), true);

            // ContainerControlledLifetimeManager keeps one instance per container. The resolves
            // below and any later ones therefore share the objects whose event subscriptions are
            // set up here.
            _container.RegisterType<IApplicationStateManager, ApplicationStateManager>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IWindowManager, WindowManager>(new ContainerControlledLifetimeManager());

            var applicationStateManager = _container.Resolve<IApplicationStateManager>();
            var windowManager = _container.Resolve<IWindowManager>();
            var backgroundLoader = _container.Resolve<IBackgroundLoader>();

            applicationStateManager.Initialise();
            windowManager.Initialise();
            _connectionMonitor.Monitor();
            // Initialize is async void, so Prism's call returns to the module loader at this await
            // while preloading goes on. The bool array of preload results is not used.
            await backgroundLoader.Start();
        }
    }
}
