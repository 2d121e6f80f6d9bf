using TalraLio.Client.Logging;
using TalraLio.Devices.Configuration.Configuration;
using TalraLio.Devices.Configuration.Factories;
using TalraLio.Devices.Configuration.Services;
using TalraLio.Devices.Detection.Interfaces;
using Unity;
using System;

namespace TalraLio.Devices.Configuration
{
    /// <summary>
    /// Exposes the settings service and the device detection COM object, each created on first use
    /// and then cached.
    /// </summary>
    public class DevicesProvider : IDevicesProvider
    {
        private IDeviceSettingsService _deviceSettingsService;
        private IDeviceDetection _deviceDetection;
        private ICommsProtocolFactory _commsProtocolFactory;
        private readonly ILogger _logger;
        public const string DeviceDetectionProgId = "TalraLio.Devices.Detection.DeviceDetection";

        /// <summary>
        /// Constructs the instance.
        /// </summary>
        /// <param name="logger"></param>
        public DevicesProvider(ILogger logger)
        {
            // The logger is scoped to this type so its entries carry DevicesProvider as their
            // context.
            _logger = logger.ForContext<DevicesProvider>();
        }

        /// <summary>
        /// Gets the device settings service.
        /// </summary>
        /// <value>
        /// The device settings service.
        /// </value>
        public IDeviceSettingsService DeviceSettingsService =>
            _deviceSettingsService ?? (_deviceSettingsService = UnityConfiguration.Container.Resolve<IDeviceSettingsService>());

        /// <summary>
        /// Gets the source detection COM object.
        /// </summary>
        public IDeviceDetection DeviceDetection => _deviceDetection ?? (_deviceDetection = CreateDeviceDetection());

        /// <summary>
        /// Creates the device detection com object instance.
        /// </summary>
        /// <returns></returns>
        private IDeviceDetection CreateDeviceDetection()
        {
            // Failures are logged and rethrown, so a failed creation leaves the field null and the
            // next access of DeviceDetection tries again.
            try
            {
                // A new comms protocol object is created for each call; it is used only to create
                // the detection object by ProgID and the interface GUID.
                CommsProtocolFactory.Create().CreateInstanceBHComms(DeviceDetectionProgId, typeof(IDeviceDetection).GUID, out var comObject);
                // The "as" cast gives null rather than throwing when the returned object does not
                // implement IDeviceDetection, and that null is not cached.
                return comObject as IDeviceDetection;
            }
            catch (Exception e)
            {
                _logger.Error(e, "CreateDeviceDetection - Failed to create device detection COM object.");
                throw;
            }
        }

        /// <summary>
        /// Gets the communication protocol factory.
        /// </summary>
        /// <value>
        /// The communication protocol factory.
        /// </value>
        private ICommsProtocolFactory CommsProtocolFactory =>
            _commsProtocolFactory ?? (_commsProtocolFactory = UnityConfiguration.Container.Resolve<ICommsProtocolFactory>());
    }
}
