/*
 * Creates one sync worker for a DVR device when the remote device is opened, and passes each
 * dictation request to it while holding a single lock. Initialise stores the sync control, and
 * InitialiseWithEncryption also stores a password. OpenRemoteDevice hands both to the factory, so
 * initialisation must come before opening. Between open and close, requests reach the worker.
 * Outside that window they do nothing and return default out values.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using TalraLio.Devices.CommonInterfaces;
using TalraLio.Devices.Olympus.Sync;

namespace TalraLio.Devices.Olympus;

[ComVisible(true)]
[Guid("0C704EEE-C18C-40D4-8A24-9EAD88C1F49E")]
public class DVRSyncDriver : IBHRemoteDevice, IBHRemoteDevice2, IBHRemoteDeviceEnc
{
    /// <summary>
    /// Serialises creating, using and disposing the worker, so a request can never run on a worker
    /// that is being closed.
    /// </summary>
    private readonly object _lock = new();
    private readonly ISyncWorkerFactory _deviceSyncWorkerFactory;
    private IBHSyncControl _bhSyncControl;
    private ISyncWorker _deviceSyncWorker;
    private string _encryptionPassword;

    /// <summary>
    ///     This constructor is called via COM.
    ///     It should only be called this way; please do not call it in code (other than for unit tests).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public DVRSyncDriver() : this(
        new SyncWorkerFactory())
    { }

    internal DVRSyncDriver(
        ISyncWorkerFactory deviceSyncWorkerFactory)
    {
        _deviceSyncWorkerFactory = deviceSyncWorkerFactory;
    }

    #region IBHRemoteDevice Members

    public void Initialise([In, MarshalAs(UnmanagedType.BStr)] string fileStore,
        [In, MarshalAs(UnmanagedType.Interface)] IBHSyncControl pBhSyncControl,
        [In] DEVICESYNC_CONFIG deviceSyncConfig)
    {
        // Only the sync control is kept, and it is used later when the device is opened; the file
        // store and config arguments are not stored.
        _bhSyncControl = pBhSyncControl;
    }

    public void OpenRemoteDevice()
    {
        lock (_lock)
        {
            // Each open builds a new worker from the current sync control and password. The
            // password is null unless InitialiseWithEncryption ran before this.
            _deviceSyncWorker = _deviceSyncWorkerFactory.Create(DeviceType.DVR,
                _bhSyncControl,
                _encryptionPassword);
            _deviceSyncWorker.Initialize();
        }
    }

    public void CloseRemoteDevice()
    {
        lock (_lock)
        {
            // Close must follow a successful open. With no worker, this line dereferences null and
            // throws.
            _deviceSyncWorker.Dispose();
            _deviceSyncWorker = null;
        }
    }

    public void DeleteDictation([In, MarshalAs(UnmanagedType.BStr)] string filename)
    {
        lock (_lock)
        {
            _deviceSyncWorker?.DeleteDictation(filename);
        }
    }

    public void DownloadAcknowledged()
    {
        lock (_lock)
        {
            _deviceSyncWorker?.DownloadAcknowledged();
        }
    }

    public void GetDictationTitle([In] int dictationIndex,
        [MarshalAs(UnmanagedType.BStr)] out string pDictationTitle)
    {
        lock (_lock)
        {
            // Assigned before the call so the caller gets an empty title when no worker is open.
            pDictationTitle = string.Empty;
            _deviceSyncWorker?.GetDictationTitle(dictationIndex, out pDictationTitle);
        }
    }

    public void RetrieveDictation([In] int dictationIndex,
        [MarshalAs(UnmanagedType.BStr)] out string pFilename,
        [MarshalAs(UnmanagedType.BStr)] out string pLength)
    {
        lock (_lock)
        {
            // Both outputs start as null, so with no open worker the caller receives null filename
            // and length.
            pFilename = null;
            pLength = null;
            _deviceSyncWorker?.RetrieveDictation(dictationIndex, out pFilename, out pLength);
        }
    }
    #endregion

    #region IBHRemoteDevice2 Members

    public void InitialiseWithEncryption([In, MarshalAs(UnmanagedType.BStr)] string FileStore,
        [In, MarshalAs(UnmanagedType.Interface)] IBHSyncControl pBHSyncControl,
        [In] DEVICESYNC_CONFIG DeviceSyncConfig,
        [In, MarshalAs(UnmanagedType.BStr)] string EncryptionPassword)
    {
        Initialise(FileStore, pBHSyncControl, DeviceSyncConfig);
        // Stored after Initialise and used only at the next OpenRemoteDevice, so it has no effect
        // on an already open worker.
        _encryptionPassword = EncryptionPassword;
    }
    #endregion

    #region IBHRemoteDeviceEnc Members

    public void GetDictationProperty(int DictationIndex, int DictationProperty, out string pDictationProperty)
    {
        lock (_lock)
        {
            // Null is what the caller receives when no worker is open.
            pDictationProperty = null;
            _deviceSyncWorker?.GetDictationProperty(DictationIndex, DictationProperty, out pDictationProperty);
        }
    }
    #endregion
}
