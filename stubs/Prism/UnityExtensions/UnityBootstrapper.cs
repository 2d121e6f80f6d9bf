// Stand-in for Prism 5 Microsoft.Practices.Prism.UnityExtensions (UnityBootstrapper, UnityServiceLocatorAdapter), on the
// served Unity 5: creates the container, the module catalogue and the shell, and initialises the modules in dependency order.
using System;
using System.Collections.Generic;
using System.Windows;
using CommonServiceLocator;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Microsoft.Practices.Prism.UnityExtensions
{
    public class UnityServiceLocatorAdapter : ServiceLocatorImplBase
    {
        private readonly IUnityContainer _container;

        public UnityServiceLocatorAdapter(IUnityContainer container) { _container = container; }

        protected override object DoGetInstance(Type serviceType, string key) => _container.Resolve(serviceType, key);
        protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => _container.ResolveAll(serviceType);
    }

    public abstract class UnityBootstrapper
    {
        private bool _useDefaultConfiguration = true;

        public ILoggerFacade Logger { get; protected set; }
        public IModuleCatalog ModuleCatalog { get; protected set; }
        public DependencyObject Shell { get; protected set; }
        public IUnityContainer Container { get; protected set; }

        public void Run() => Run(true);

        public virtual void Run(bool runWithDefaultConfiguration)
        {
            _useDefaultConfiguration = runWithDefaultConfiguration;
            Logger = CreateLogger() ?? throw new InvalidOperationException("CreateLogger returned null.");
            ModuleCatalog = CreateModuleCatalog() ?? throw new InvalidOperationException("CreateModuleCatalog returned null.");
            ConfigureModuleCatalog();
            Container = CreateContainer() ?? throw new InvalidOperationException("CreateContainer returned null.");
            ConfigureContainer();
            ConfigureServiceLocator();
            // Prism's Run also configures default region behaviours and registers framework
            // exception types at this point; this stub does neither.
            ConfigureRegionAdapterMappings();
            Shell = CreateShell();
            if (Shell != null)
            {
                RegionManager.SetRegionManager(Shell, Container.Resolve<IRegionManager>());
                RegionManager.UpdateRegions();
                InitializeShell();
            }
            if (Container.IsRegistered<IModuleManager>()) InitializeModules();
        }

        protected virtual ILoggerFacade CreateLogger() => new TraceLogger();
        protected virtual IModuleCatalog CreateModuleCatalog() => new ModuleCatalog();
        protected virtual void ConfigureModuleCatalog() { }
        protected virtual IUnityContainer CreateContainer() => new UnityContainer();

        protected virtual void ConfigureContainer()
        {
            Container.RegisterInstance<ILoggerFacade>(Logger);
            Container.RegisterInstance(ModuleCatalog);
            if (!_useDefaultConfiguration) return;
            // Prism also registers IModuleInitializer and the region navigation services by
            // default; this stub does not, so anything resolving those must register them itself.
            RegisterTypeIfMissing<IServiceLocator, UnityServiceLocatorAdapter>();
            RegisterTypeIfMissing<IModuleManager, ModuleManager>();
            RegisterTypeIfMissing<RegionAdapterMappings, RegionAdapterMappings>();
            RegisterTypeIfMissing<IRegionManager, RegionManager>();
            RegisterTypeIfMissing<IEventAggregator, EventAggregator>();
            RegisterTypeIfMissing<IRegionViewRegistry, RegionViewRegistry>();
            RegisterTypeIfMissing<IRegionBehaviorFactory, RegionBehaviorFactory>();
        }

        protected void RegisterTypeIfMissing<TFrom, TTo>() where TTo : TFrom
        {
            if (!Container.IsRegistered<TFrom>()) Container.RegisterType<TFrom, TTo>(new ContainerControlledLifetimeManager());
        }

        protected virtual void ConfigureServiceLocator()
        {
            var locator = Container.Resolve<IServiceLocator>();
            ServiceLocator.SetLocatorProvider(() => locator);
        }

        /// <summary>Adapters for ContentControl and ItemsControl; an override adds the application's own to what base returns.</summary>
        protected virtual RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            var mappings = Container.Resolve<RegionAdapterMappings>();
            var factory = Container.Resolve<IRegionBehaviorFactory>();
            // Prism maps Selector to a SelectorRegionAdapter as well; this stub maps only
            // ContentControl and ItemsControl.
            mappings.RegisterMapping(typeof(System.Windows.Controls.ContentControl), new ContentControlRegionAdapter(factory));
            mappings.RegisterMapping(typeof(System.Windows.Controls.ItemsControl), new ItemsControlRegionAdapter(factory));
            RegionAdapterMappings.Current = mappings;
            return mappings;
        }

        protected abstract DependencyObject CreateShell();
        protected virtual void InitializeShell() { }

        protected virtual void InitializeModules() => Container.Resolve<IModuleManager>().Run();
    }
}
