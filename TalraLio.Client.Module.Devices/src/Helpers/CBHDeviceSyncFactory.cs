/*
 * Activates the COM device-sync class registered under a fixed CLSID and returns the new instance
 * through the IBHDeviceSync1 interface.
 */
using System;
using System.Runtime.InteropServices;

using TalraLio.Interop2.DeviceSync;

namespace TalraLio.Client.Module.Devices.Helpers {
    public class CBHDeviceSyncFactory : ICBHDeviceSyncFactory {
        public IBHDeviceSync1 Create() {
            var type = Marshal.GetTypeFromCLSID(new Guid("79ae69d1-457b-4136-898c-d7904282266c"));
            return (CBHDeviceSync1)Activator.CreateInstance(type);
        }
    }
}
