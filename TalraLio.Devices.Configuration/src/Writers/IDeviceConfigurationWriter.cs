/*
 * Persists a whole IDeviceConfiguration; implementations decide where it is written.
 */
using TalraLio.Devices.Configuration.Model;

namespace TalraLio.Devices.Configuration.Writers
{
    public interface IDeviceConfigurationWriter
    {
        void Save(IDeviceConfiguration deviceConfiguration);
    }
}
