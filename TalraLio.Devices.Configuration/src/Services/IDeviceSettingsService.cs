/*
 * Public entry point for loading a device configuration and saving a changed one back.
 */
using TalraLio.Devices.Configuration.Model;

namespace TalraLio.Devices.Configuration.Services
{
    public interface IDeviceSettingsService
    {
        IDeviceConfiguration RetrieveSettings();
        void UpdateSettings(IDeviceConfiguration deviceConfiguration);
    }
}
