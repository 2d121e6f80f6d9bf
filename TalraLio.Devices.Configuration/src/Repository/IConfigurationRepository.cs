/*
 * Internal storage contract that reads and writes a complete IDeviceConfiguration in one call.
 */
using TalraLio.Devices.Configuration.Model;

namespace TalraLio.Devices.Configuration.Repository
{
    internal interface IConfigurationRepository
    {
        IDeviceConfiguration Retrieve();
        void Update(IDeviceConfiguration configuration);
    }
}
