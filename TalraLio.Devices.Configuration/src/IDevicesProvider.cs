/*
 * Exposes device detection and device settings together, so one dependency gives a consumer access
 * to both.
 */
using TalraLio.Devices.Configuration.Services;
using TalraLio.Devices.Detection.Interfaces;

namespace TalraLio.Devices.Configuration
{
    public interface IDevicesProvider
    {
        IDeviceDetection DeviceDetection { get; }
        IDeviceSettingsService DeviceSettingsService { get; }        
    }
}
