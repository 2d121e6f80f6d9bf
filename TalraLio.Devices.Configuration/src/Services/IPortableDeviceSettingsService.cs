/*
 * Same retrieve-and-update pair as the device settings service, but for the portable device
 * configuration.
 */
using TalraLio.Devices.Configuration.Model;
using Unity;

namespace TalraLio.Devices.Configuration.Services
{
    public interface IPortableDeviceSettingsService
    {
        IPortableDeviceConfiguration RetrieveSettings();
        void UpdateSettings(IPortableDeviceConfiguration configuration);
    }
}
