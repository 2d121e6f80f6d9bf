/*
 * Prism module that fills the shared Unity container with the devices feature's services, view
 * models and views, and adds two of those views to settings regions. The constructor only checks
 * and stores its three dependencies. All the work happens in Initialize: it registers every type
 * first, then resolves the device sync and detection managers and calls Initialise on the
 * detection manager, so those resolutions find every registration above them. Last, RegisterViews
 * attaches the navigation view to its region.
 */
using TalraLio.Client.API.Wrappers;
using TalraLio.Client.Audio;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Controls;
using TalraLio.Client.Common.Infrastructure.Factories;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Common.Infrastructure.Unity;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.Common.UI.Interfaces;
using TalraLio.Client.Common.UI.Wrappers;
using TalraLio.Client.Devices.Interfaces;
using TalraLio.Client.Devices.Models;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.Client.Module.Devices.Helpers;
using TalraLio.Client.Module.Devices.Helpers.Handlers;
using TalraLio.Client.Module.Devices.Interfaces;
using TalraLio.Client.Module.Devices.Model;
using TalraLio.Client.Module.Devices.ViewModel;
using TalraLio.Devices.Configuration;
using TalraLio.Devices.Configuration.Encryption;
using TalraLio.Devices.Configuration.Services;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;
using Unity.Lifetime;
using System;
using System.Windows;
using System.Windows.Threading;
using IDeviceManager = TalraLio.Client.Devices.Interfaces.IDeviceManager;
using IDeviceSettingsService = TalraLio.Devices.Configuration.Services.IDeviceSettingsService;
using DeviceManager = TalraLio.Client.Devices.DeviceManager;
using DeviceMatcher = TalraLio.Client.Devices.DeviceMatcher;
using View = TalraLio.Client.Module.Devices.View;

namespace TalraLio.Client.Module.Devices
{
    /// <summary>
    /// The module name given here is the one the Prism module catalog refers to when loading this
    /// module.
    /// </summary>
    [Module(ModuleName = "DevicesModule")]
    public class DevicesModule : IModule
    {
        private readonly IUnityContainer _container;
        /// <summary>
        /// Not readonly, unlike the injected fields, because it is set in Initialize rather than in
        /// the constructor.
        /// </summary>
        private IDeviceDetectionManager _deviceDetectionManager;
        private readonly IRegionManager _regionManager;
        private readonly IInjectionMemberFactory _injectionMemberFactory;
        private IDeviceSyncManager _deviceSyncManager;

        /// <summary>
        /// Each argument is checked in turn, and the first null one throws ArgumentNullException
        /// naming that parameter.
        /// </summary>
        public DevicesModule(IUnityContainer container, IRegionManager regionManager, IInjectionMemberFactory injectionMemberFactory)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }
            if (regionManager == null)
            {
                throw new ArgumentNullException(nameof(regionManager));
            }
            if (injectionMemberFactory == null)
            {
                throw new ArgumentNullException(nameof(injectionMemberFactory));
            }
            _container = container;
            _regionManager = regionManager;
            _injectionMemberFactory = injectionMemberFactory;
        }

        public void Initialize()
        {
            // The Dispatcher instance is only registered when a WPF Application is running.
            // Otherwise nothing is registered for Dispatcher.
            if (Application.Current?.Dispatcher != null)
            {
                _container.RegisterInstance(typeof(Dispatcher), Application.Current.Dispatcher, new ContainerControlledLifetimeManager());
            }
            // ContainerControlledLifetimeManager keeps one instance per container for every
            // resolve, while TransientLifetimeManager builds a new instance on each resolve.
            _container.RegisterType<IDateTimeWrapper, DateTimeWrapper>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IApplicationDispatcherWrapper, ApplicationDispatcherWrapper>(new TransientLifetimeManager());
            _container.RegisterType<IDialogServicePropertiesFactory, DialogServicePropertiesFactory>(new TransientLifetimeManager());
            _container.RegisterType<INavigationParametersFactory, NavigationParametersFactory>(new TransientLifetimeManager());
            _container.RegisterType<IRegistryAccessor, RegistryAccessor>(new TransientLifetimeManager());
            _container.RegisterType<IWaitEventProvider, WaitEventProvider>(new ContainerControlledLifetimeManager());

            _container.RegisterType<IDeviceDetectionManager, DeviceDetectionManager>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IDeviceMatcher, DeviceMatcher>(new TransientLifetimeManager());
            _container.RegisterType<IDeviceSelectionViewModel, DeviceSelectionViewModel>(new TransientLifetimeManager());
            _container.RegisterType<IDeviceDetectionPreferencesViewModel, DeviceDetectionPreferencesViewModel>(new TransientLifetimeManager());


            // The view is registered as object under its full type name, which is the key Prism
            // region navigation uses to build a view by name. No lifetime manager is passed.
            _container.RegisterType<object, View.DeviceSelectionView>(typeof(View.DeviceSelectionView).FullName);
            _container.RegisterView<object, View.DeviceDetectionPreferencesView, IDeviceDetectionPreferencesViewModel>(new TransientLifetimeManager(), _injectionMemberFactory);

            // Unlike the plain RegisterType calls, this keeps any IMarshalUtilities mapping that
            // already exists.
            _container.RegisterTypeIfMissing(typeof(IMarshalUtilities), typeof(MarshalUtilities), false);
            // DeviceManager serves both IDeviceManager and the aliased IDeviceSettingsService,
            // each through its own registration.
            _container.RegisterType<IDeviceManager, DeviceManager>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IDeviceSettingsService, DeviceManager>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IDispatcherProvider, DispatcherProvider>(new TransientLifetimeManager());

            // A provider registered before this module runs is kept, and DevicesProvider is only a
            // default.
            if (!_container.IsRegistered<IDevicesProvider>())
            {
                _container.RegisterType<IDevicesProvider, DevicesProvider>(new ContainerControlledLifetimeManager());
            }

            // With view discovery, Prism creates DeviceDetectionPreferencesView when the
            // preferences region appears, and the view's sort hint places it among that region's
            // views.
            _regionManager.RegisterViewWithRegion(SettingsRegionNames.PreferencesRegion, typeof(View.DeviceDetectionPreferencesView));

            _container.RegisterType<IPortableDeviceSettingsNavigationViewModel, PortableDeviceSettingsNavigationViewModel>(new TransientLifetimeManager());
            _container.RegisterView<object, View.PortableDeviceSettingsNavigationView, IPortableDeviceSettingsNavigationViewModel>(new TransientLifetimeManager(), _injectionMemberFactory);
            _container.RegisterType<IPortableDeviceSettingsViewModel, PortableDeviceSettingsViewModel>(new TransientLifetimeManager());
            _container.RegisterType<object, View.PortableDeviceSettingsView>(typeof(View.PortableDeviceSettingsView).FullName);
            _container.RegisterType<IFolderBrowserDialogWrapper, FolderBrowserDialogWrapper>(new ContainerControlledLifetimeManager());
            // As with IMarshalUtilities, an existing IPortableDeviceSettingsService registration
            // takes precedence.
            _container.RegisterTypeIfMissing(typeof(IPortableDeviceSettingsService), typeof(PortableDeviceSettingsService), false);
            _container.RegisterType<IDataProtectorFactory, DataProtectorFactory>(new TransientLifetimeManager());
            // Full names are needed here because this IRegistryAccessor is a different interface
            // from the one registered earlier from the imported namespaces.
            _container.RegisterType<TalraLio.Common.Devices.Accessors.IRegistryAccessor, TalraLio.Common.Devices.Accessors.RegistryAccessor>(new TransientLifetimeManager());
            _container.RegisterType<TalraLio.Common.Devices.Accessors.IDirectoryWrapper, TalraLio.Common.Devices.Accessors.DirectoryWrapper>(new TransientLifetimeManager());
            _container.RegisterType<TalraLio.Common.Devices.Configuration.IConfigurationXmlProcessor, TalraLio.Common.Devices.Configuration.ConfigurationXmlProcessor>(new TransientLifetimeManager());
            _container.RegisterType<TalraLio.Devices.Configuration.Factories.IConfigurationHelperFactory, TalraLio.Devices.Configuration.Factories.ConfigurationHelperFactory>(new TransientLifetimeManager());
            _container.RegisterType<IUserSearchFactory, UserSearchFactory>(new ContainerControlledLifetimeManager());

            _container.RegisterType<IPromptViewModel, PromptViewModel>(new TransientLifetimeManager());
            _container.RegisterType<object, View.PromptMainView>(typeof(View.PromptMainView).FullName);
            _container.RegisterType<ICurrentUserManager, CurrentUserManager>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ICBHDeviceSyncFactory, CBHDeviceSyncFactory>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IDeviceSyncFactory, DeviceSyncFactory>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IDeviceSyncManager, DeviceSyncManager>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ISyncHandlerFactory, SyncHandlerFactory>(new ContainerControlledLifetimeManager());

            // Resolving here creates the container-controlled sync manager when the module starts,
            // not on its first use elsewhere. Its dependencies must already be registered above,
            // or the resolve fails.
            _deviceSyncManager = _container.Resolve<IDeviceSyncManager>();
            _deviceDetectionManager = _container.Resolve<IDeviceDetectionManager>();
            // Initialise runs on the container's single detection manager instance, so later
            // resolves of IDeviceDetectionManager get this already initialised object.
            _deviceDetectionManager.Initialise();

            this.RegisterViews();
        }

        private void RegisterViews()
        {
            // Attaches the navigation view to the navigation region by view discovery, like the
            // preferences view above.
            _regionManager.RegisterViewWithRegion(SettingsRegionNames.NavigationRegion, typeof(View.PortableDeviceSettingsNavigationView));
        }
    }
}
