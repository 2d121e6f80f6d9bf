/*
 * Supplies IBHConfigurationHelper2 instances, the COM helper that gets and sets
 * CONFIGURATION_DATA.
 */
using TalraLio.Interop2;

namespace TalraLio.Devices.Configuration.Factories
{
    public interface IConfigurationHelperFactory
    {
        IBHConfigurationHelper2 Create();
    }
}
