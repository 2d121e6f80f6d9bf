/*
 * A Prism module, loaded after RecorderModule, that registers the system tray services in the
 * Unity container when initialised.
 */
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using Microsoft.Practices.Prism.Modularity;
using Unity; using Unity.Lifetime;
using TalraLio.Client.Module.SystemTray;

namespace TalraLio.Client.Module.SystemTray
{
    [Module(ModuleName = "SystemTrayModule")]
    [ModuleDependency("RecorderModule")]
    public class SystemTrayModule : IModule
    {
        readonly IUnityContainer _container;

        public SystemTrayModule(IUnityContainer container)
        {
            _container = container;
        }

        public void Initialize()
        {
            // ContainerControlledLifetimeManager makes the container return one shared instance
            // for the user manager and the notify icon.
            _container.RegisterType<ICurrentUserManager, CurrentUserManager>(new ContainerControlledLifetimeManager());
            _container.RegisterType<INotifyIconWrapper, NotifyIconWrapper>(new ContainerControlledLifetimeManager());
            // ISystemTrayManager is registered as transient, but one instance is resolved and
            // registered right after, so later resolutions return that object. The handler stays
            // transient.
            _container.RegisterType<ISystemTrayManager, SystemTrayManager>(new TransientLifetimeManager());
            _container.RegisterType<ISystemTrayHandler, SystemTrayHandler>(new TransientLifetimeManager());

            //Ensure only one instance of the system tray manager
            _container.RegisterInstance<ISystemTrayManager>(_container.Resolve<ISystemTrayManager>());
        }
    }
}
