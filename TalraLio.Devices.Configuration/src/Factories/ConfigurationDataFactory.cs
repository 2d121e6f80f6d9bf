using TalraLio.Interop2;

namespace TalraLio.Devices.Configuration.Factories
{
    /// <summary>
    /// Reads the current CONFIGURATION_DATA through a single COM helper created in the constructor.
    /// </summary>
    internal class ConfigurationDataFactory : IConfigurationDataFactory
    {
        private readonly IBHConfigurationHelper2 _configurationHelper2;

        public ConfigurationDataFactory(IConfigurationHelperFactory configurationHelperFactory)
        {
            _configurationHelper2 = configurationHelperFactory.Create();
        }

        /// <summary>
        /// Create the instance
        /// </summary>
        /// <returns></returns>
        public CONFIGURATION_DATA CreateConfigurationData()
        {

            CONFIGURATION_DATA configurationData = new CONFIGURATION_DATA();
            // The helper fills the struct by ref, so every field starts with the value currently
            // stored.
            _configurationHelper2.GetConfiguration(ref configurationData);

            // Need to set this option to allow us to set devices by name rather than index.
            configurationData.SelectAudioDeviceByName = 1;

            return configurationData;
        }
    }
}
