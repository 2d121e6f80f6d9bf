/*
 * Supplies instances of the IBHDeviceSync1 COM interface.
 */
using TalraLio.Interop2.DeviceSync;

namespace TalraLio.Client.Module.Devices.Helpers
{
    public interface ICBHDeviceSyncFactory
    {
        IBHDeviceSync1 Create();
    }
}
