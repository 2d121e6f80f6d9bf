/*
 * Returns a new DeviceSync on each Create call and hands it the COM factory, so each wrapper
 * activates its own COM object.
 */
using TalraLio.Client.Module.Devices.Model;

namespace TalraLio.Client.Module.Devices.Helpers {
    public class DeviceSyncFactory : IDeviceSyncFactory {
        private readonly ICBHDeviceSyncFactory _deviceSyncFactory;

        public DeviceSyncFactory(ICBHDeviceSyncFactory deviceSyncFactory) {
            _deviceSyncFactory = deviceSyncFactory;
        }

        public IDeviceSync Create() {
            return new DeviceSync(_deviceSyncFactory);
        }
    }
}
