/*
 * Supplies IDeviceConfiguration instances so callers avoid naming a concrete model class.
 */
using TalraLio.Devices.Configuration.Model;

namespace TalraLio.Devices.Configuration.Factories
{
    public interface IDeviceConfigurationFactory
    {
        IDeviceConfiguration Create();
    }
}
