// Stand-in for the interop of the device sync host's type library (TalraLio.Devices.CommonInterfaces): the
// interfaces between the host, which downloads dictations from portable recorders, and a recorder's sync
// driver (the Olympus DVRSyncDriver). The host itself is outside this repository: whoever drives a sync
// driver implements IBHSyncControl.
using System.Runtime.InteropServices;

namespace TalraLio.Devices.CommonInterfaces
{
    /// <summary>What the host hands a sync driver with Initialise (no member is read by the drivers here).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DEVICESYNC_CONFIG
    {
    }

    /// <summary>The host side: told how many dictations a device holds and how far a download has got.</summary>
    public interface IBHSyncControl
    {
        void NewDictationsAvailable(int dictationCount);

        void DownloadProgress(uint percentage, uint dictationIndex);
    }

    /// <summary>A sync driver: opens the device, lists, retrieves and deletes its dictations (indexes from 1).</summary>
    public interface IBHRemoteDevice
    {
        void Initialise(string fileStore, IBHSyncControl pBhSyncControl, DEVICESYNC_CONFIG deviceSyncConfig);

        void OpenRemoteDevice();

        void CloseRemoteDevice();

        void DeleteDictation(string filename);

        void DownloadAcknowledged();

        void GetDictationTitle(int dictationIndex, out string pDictationTitle);

        void RetrieveDictation(int dictationIndex, out string pFilename, out string pLength);
    }

    public interface IBHRemoteDevice2
    {
        void InitialiseWithEncryption(string FileStore, IBHSyncControl pBHSyncControl, DEVICESYNC_CONFIG DeviceSyncConfig, string EncryptionPassword);
    }

    public interface IBHRemoteDeviceEnc
    {
        void GetDictationProperty(int DictationIndex, int DictationProperty, out string pDictationProperty);
    }
}
