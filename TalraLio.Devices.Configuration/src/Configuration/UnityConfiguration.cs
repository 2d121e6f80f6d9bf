/*
 * Builds one Unity container when the class is first touched and registers this library's
 * configuration, detection, registry and protocol services in it, so callers resolve interfaces
 * from UnityConfiguration.Container instead of constructing them. Every interface mapping uses a
 * transient lifetime, so each Resolve call builds a fresh object and no instance is shared between
 * callers.
 */
using TalraLio.Devices.Configuration.Factories;
using TalraLio.Devices.Configuration.Model;
using TalraLio.Devices.Configuration.Repository;
using TalraLio.Devices.Configuration.Services;
using TalraLio.Devices.Configuration.Writers;
using TalraLio.Devices.Detection;
using TalraLio.Devices.Detection.Interfaces;
using Unity; using Unity.Lifetime; using Unity.Injection;
using TalraLio.Common.Devices.Accessors;
using TalraLio.Devices.Configuration.Configuration;

namespace TalraLio.Devices.Configuration.Configuration
{
    public static class UnityConfiguration
    {
        /// <summary>
        /// Publicly settable, so a caller may swap in another container, but the registrations
        /// below are not repeated for a replacement.
        /// </summary>
        public static IUnityContainer Container { get; set; }

        static UnityConfiguration()
        {
            Container = new UnityContainer();
            // Must follow the assignment above, because RegisterTypes writes into Container.
            RegisterTypes();
        }

        private static void RegisterTypes()
        {
            Container.RegisterType<IDeviceSettingsService, DeviceSettingsService>(new TransientLifetimeManager());
            Container.RegisterType<IConfigurationRepository, ConfigurationRepository>(new TransientLifetimeManager());
            Container.RegisterType<IDeviceConfiguration, ConfigDataConfiguration>(new TransientLifetimeManager());
            Container.RegisterType<IConfigurationDataFactory, ConfigurationDataFactory>(new TransientLifetimeManager());
            Container.RegisterType<IDeviceConfigurationFactory, ConfigDataConfigurationFactory>(new TransientLifetimeManager());
            Container.RegisterType<IConfigurationHelperFactory, ConfigurationHelperFactory>(new TransientLifetimeManager());
            Container.RegisterType<IDeviceConfigurationWriter, ConfigDataConfigurationWriter>(new TransientLifetimeManager());
            Container.RegisterType<IDeviceDetection, DeviceDetection>(new TransientLifetimeManager());
            Container.RegisterType<IRegistryAccessor, RegistryAccessor>(new TransientLifetimeManager());
            // An empty InjectionConstructor makes Unity build the concrete DeviceDetection with
            // its parameterless constructor instead of choosing one with parameters.
            Container.RegisterType<DeviceDetection>(new InjectionConstructor());
            Container.RegisterType<ICommsProtocolFactory, CommsProtocolFactory>(new TransientLifetimeManager());
        }
    }
}
