/*
 * Entry point for the main device settings. Retrieval passes straight to the configuration
 * repository, while updates are null-checked and given the ForceNotification bit before being
 * saved.
 */
using TalraLio.Devices.Configuration.Model;
using TalraLio.Devices.Configuration.Repository;
using System;

namespace TalraLio.Devices.Configuration.Services
{
    internal class DeviceSettingsService : IDeviceSettingsService
    {
        private readonly IConfigurationRepository _configurationRepository;
        /// <summary>
        /// Bit value OR-ed into Options on every update. This service adds it and never clears it.
        /// </summary>
        public const int ForceNotification = 1024;

        public DeviceSettingsService(IConfigurationRepository configurationRepository)
        {
            _configurationRepository = configurationRepository;
        }

        /// <summary>
        /// Retrieve the device settings.
        /// </summary>
        /// <returns></returns>
        public IDeviceConfiguration RetrieveSettings()
        {
            return _configurationRepository.Retrieve();
        }

        /// <summary>
        /// Update the device configuration settings
        /// </summary>
        /// <param name="deviceConfiguration"></param>
        public void UpdateSettings(IDeviceConfiguration deviceConfiguration)
        {
            if (deviceConfiguration == null)
            {
                throw new ArgumentNullException(nameof(deviceConfiguration));
            }
            // This changes the caller's object, so the flag stays set in its Options after the
            // call. OR-ing keeps every other bit, e.g. Options 5 becomes 1029.
            deviceConfiguration.Options |= ForceNotification;

            _configurationRepository.Update(deviceConfiguration);
        }
    }
}
