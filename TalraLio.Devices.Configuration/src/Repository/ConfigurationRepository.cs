/*
 * Thin repository over two injected collaborators. Reading delegates to the device configuration
 * factory and writing to the device configuration writer, with no caching or validation in
 * between.
 */
using TalraLio.Devices.Configuration.Factories;
using TalraLio.Devices.Configuration.Model;
using TalraLio.Devices.Configuration.Writers;

namespace TalraLio.Devices.Configuration.Repository
{
    internal class ConfigurationRepository : IConfigurationRepository
    {
        private readonly IDeviceConfigurationFactory _deviceConfigurationFactory;
        private readonly IDeviceConfigurationWriter _deviceConfigurationWriter;

        /// <summary>
        /// Constructs the instance
        /// </summary>
        /// <param name="deviceConfigurationFactory"></param>
        /// <param name="deviceConfigurationWriter"></param>
        public ConfigurationRepository(IDeviceConfigurationFactory deviceConfigurationFactory,
            IDeviceConfigurationWriter deviceConfigurationWriter)
        {
            _deviceConfigurationFactory = deviceConfigurationFactory;
            _deviceConfigurationWriter = deviceConfigurationWriter;
        }

        /// <summary>
        /// Retrieve the device configuration
        /// </summary>
        /// <returns></returns>
        public IDeviceConfiguration Retrieve()
        {
            // Nothing is cached here; every call asks the factory again.
            return _deviceConfigurationFactory.Create();
        }

        public void Update(IDeviceConfiguration configuration)
        {
            // The configuration is passed on exactly as given. Any flags or checks, such as the
            // ones DeviceSettingsService applies, must happen before this call.
            _deviceConfigurationWriter.Save(configuration);
        }
    }
}
