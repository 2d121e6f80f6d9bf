/*
 * Each Create call reads fresh configuration data through the data factory and wraps it, together
 * with the registry accessor, in a new ConfigDataConfiguration.
 */
using TalraLio.Common.Devices.Accessors;
using TalraLio.Devices.Configuration.Model;
using TalraLio.Interop2;

namespace TalraLio.Devices.Configuration.Factories
{
    internal sealed class ConfigDataConfigurationFactory : DeviceConfigurationFactory
    {
        private readonly IConfigurationDataFactory _configurationDataFactory;
        private readonly IRegistryAccessor _registryAccessor;

        public ConfigDataConfigurationFactory(
            IConfigurationDataFactory configurationDataFactory,
            IRegistryAccessor registryAccessor)
        {
            _configurationDataFactory = configurationDataFactory;
            _registryAccessor = registryAccessor;
        }

        public override IDeviceConfiguration Create()
        {
            // The data is read again on every call and nothing is cached, so each result reflects
            // the stored settings at the moment it was built.
            return new ConfigDataConfiguration(_registryAccessor, _configurationDataFactory.CreateConfigurationData());
        }
    }
}
