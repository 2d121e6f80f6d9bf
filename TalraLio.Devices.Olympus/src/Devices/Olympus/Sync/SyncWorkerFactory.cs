/*
 * Creates a sync worker for the given device type, sync control and encryption password, using the
 * constructor that supplies the default wrappers.
 */
using System.Diagnostics.CodeAnalysis;
using TalraLio.Devices.CommonInterfaces;

namespace TalraLio.Devices.Olympus.Sync
{
    [ExcludeFromCodeCoverage]
    internal class SyncWorkerFactory : ISyncWorkerFactory
    {
        public ISyncWorker Create(DeviceType deviceType, IBHSyncControl syncControl, string encryptionPassword)
        {
            return new SyncWorker(deviceType, syncControl, encryptionPassword);
        }
    }
}
