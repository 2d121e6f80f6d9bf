/*
 * Abstract base that leaves to each subclass how an IDeviceConfiguration is saved.
 */
using TalraLio.Devices.Configuration.Model;

namespace TalraLio.Devices.Configuration.Writers
{
    public abstract class DeviceConfigurationWriter : IDeviceConfigurationWriter
    {
        public abstract void Save(IDeviceConfiguration deviceConfiguration);
    }
}
