/*
 * Produces CONFIGURATION_DATA values, the interop struct the configuration helper exchanges.
 */
using TalraLio.Interop2;

namespace TalraLio.Devices.Configuration
{
    public interface IConfigurationDataFactory
    {
        CONFIGURATION_DATA CreateConfigurationData();
    }
}
