/*
 * Registers the module's types with the Unity container and then hosts the task and session
 * services over WCF. Initialize does every registration before StartServices, because starting
 * resolves the binding factory, both services, the URI provider and their dependencies from the
 * container. Each host wraps one resolved service instance at the client application's base
 * address, with a single endpoint for its contract on a secure binding at a relative address. An
 * exception while starting is caught and logged if a logger is registered, so module loading goes
 * on without the hosts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using TalraLio.Client.API;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Logging;
using TalraLio.Client.Module.Services.Helpers;
using TalraLio.Client.Module.Services.Workers;
using TalraLio.Client.Services.Common;
using TalraLio.Client.Services.Common.CustomBindings;
using TalraLio.Client.Services.Common.Interfaces;
using Unity.Lifetime;
using Microsoft.Practices.Prism.Modularity;
using Unity;

namespace TalraLio.Client.Module.Services
{
    /// <summary>
    /// Prism initializes RecorderModule before this module.
    /// </summary>
    [ModuleDependency("RecorderModule")]
    [Module(ModuleName = "ServicesModule")]
    [ExcludeFromCodeCoverage]
    public class ServicesModule : IModule
    {
        private readonly IUnityContainer _container;
        private IBindingFactory _bindingFactory;
        private readonly IList<ServiceHost> _serviceHosts;

        public ServicesModule(IUnityContainer container)
        {
            _container = container;
            _serviceHosts = new List<ServiceHost>();
        }

        public void Initialize()
        {
            _container.RegisterType<ITimeoutProvider, TimeoutProvider>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IBindingFactory, BindingFactory>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ITaskService, TaskService>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IUriProvider, UriProvider>(new ContainerControlledLifetimeManager());

            // Transient, but the singleton TaskService is built once, so it holds a single worker.
            _container.RegisterType<ITaskServiceWorker, TaskServiceWorker>(new TransientLifetimeManager());

            _container.RegisterType<ISessionService, SessionService>(new ContainerControlledLifetimeManager());
            // Transient, so each resolve builds a new manager with its own event subscription; the
            // singleton SessionService gets one.
            _container.RegisterType<Workers.ISessionManager, SessionManager>(new TransientLifetimeManager());

            // Transient, so each SessionManager gets its own wait event.
            _container.RegisterType<IWaitEvent, API.Common.Events.ManualResetWaitEvent>(new TransientLifetimeManager());

            try
            {
                StartServices();
            }
            catch (Exception e)
            {
                // With no ILogger registered, a start-up failure leaves no trace.
                if (_container.IsRegistered<ILogger>())
                {
                    _container.Resolve<ILogger>().Error(e, "Failed to initialise services module.");
                }
            }
        }

        private void StartServices()
        {
            _bindingFactory = _container.Resolve<IBindingFactory>();

            _serviceHosts.Add(this.CreateServiceHost<ITaskService>());
            _serviceHosts.Add(this.CreateServiceHost<ISessionService>());

            // Hosts open only after both are built, so a failure while building leaves none open;
            // if the second fails to open, the first stays open.
            _serviceHosts.ForEach(x => x.Open());
        }

        private ServiceHost CreateServiceHost<T>() where T : class
        {
            var service = _container.Resolve<T>();
            var uriProvider = _container.Resolve<IUriProvider>();
            var clientApplication = _container.Resolve<IClientApplication>().Application;

            // Passing an instance rather than a type makes WCF use this container-built object,
            // which requires InstanceContextMode.Single on the service class.
            var serviceHost = new ServiceHost(service, new Uri(uriProvider.GetBaseAddress(clientApplication)));
            serviceHost.AddServiceEndpoint(typeof(T), _bindingFactory.CreateSecureBinding(), uriProvider.CreateRelativeAddress<T>());

            return serviceHost;
        }
    }
}
