/*
 * Builds an ISyncWorker from a device type, a sync control and an encryption password.
 */
using TalraLio.Devices.CommonInterfaces;

namespace TalraLio.Devices.Olympus.Sync
{
    internal interface ISyncWorkerFactory
    {
        ISyncWorker Create(DeviceType deviceType, IBHSyncControl syncControl, string encryptionPassword);
    }
}
