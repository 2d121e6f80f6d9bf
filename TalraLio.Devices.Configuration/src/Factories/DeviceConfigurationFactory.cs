/*
 * Abstract base that leaves to each subclass how an IDeviceConfiguration is built.
 */
using TalraLio.Devices.Configuration.Model;

namespace TalraLio.Devices.Configuration.Factories
{
    public abstract class DeviceConfigurationFactory : IDeviceConfigurationFactory
    {
        public abstract IDeviceConfiguration Create();
    }
}
