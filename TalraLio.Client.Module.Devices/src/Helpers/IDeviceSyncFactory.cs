/*
 * Supplies IDeviceSync instances through one parameterless Create.
 */
using TalraLio.Client.Module.Devices.Model;
using TalraLio.NetCommon;

namespace TalraLio.Client.Module.Devices.Helpers
{
    public interface IDeviceSyncFactory
    {
        IDeviceSync Create();
    }
}
