/*
 * Wraps the COM device-sync object so the rest of the module sees only IDeviceSync. Command
 * methods pass calls straight through to the COM object. Initialise gives the COM object this
 * instance as its callback target, and each callback from it is raised again as the matching .NET
 * event. Every forwarding method does nothing when the COM object is null, and the two getters
 * then return string.Empty.
 */
using System;

using TalraLio.Client.Module.Devices.Model;
using TalraLio.Interop2.DeviceSync;

namespace TalraLio.Client.Module.Devices.Helpers {
    public class DeviceSync : IBHDeviceSyncCallback, IBHDeviceSyncCallback2, IDeviceSync {
        private readonly IBHDeviceSync1 _deviceSync;

        /// <summary>
        /// The COM object is created here, so each DeviceSync instance holds its own object from
        /// the factory.
        /// </summary>
        public DeviceSync(ICBHDeviceSyncFactory deviceSyncFactory) {
            _deviceSync = deviceSyncFactory.Create();
        }

        public event EventHandler<DeviceSyncNewDictationsAvailableEventArgs> OnNewDictationsAvailable;

        public event EventHandler<DeviceSyncDictationReadyEventArgs> OnDictationReady;

        public event EventHandler<DeviceSyncFinishedEventArgs> OnFinished;

        public event EventHandler<DeviceSyncShowMessageEventArgs> OnShowMessage;

        public event EventHandler<DeviceSyncProgressEventArgs> OnProgressUpdate;

        /// <summary>
        /// Callback from the COM side; raised only if a handler is attached, otherwise the
        /// notification is dropped.
        /// </summary>
        public void NewDictationsAvailable(int numDictations) {
            if (OnNewDictationsAvailable != null) {
                OnNewDictationsAvailable(this, new DeviceSyncNewDictationsAvailableEventArgs { DictationCount = numDictations });
            }
        }

        /// <summary>
        /// Success is true only when the flag equals exactly 1; 0, 2 or -1 all count as failure.
        /// </summary>
        public void FinishDownload(int deviceSyncSucceeded) {
            if (OnFinished != null) {
                OnFinished(this, new DeviceSyncFinishedEventArgs { Success = deviceSyncSucceeded == 1 });
            }
        }

        /// <summary>
        /// The uint index is cast unchecked to int, so a value above int.MaxValue wraps, e.g.
        /// 4294967295 becomes -1.
        /// </summary>
        public void DictationReady(string importedFilename, string originalFilename, string length, uint index) {
            if (OnDictationReady != null) {
                OnDictationReady(this, new DeviceSyncDictationReadyEventArgs {
                    ImportedFilename = importedFilename,
                    OriginalFilename = originalFilename,
                    Length = length,
                    Index = (int)index
                });
            }
        }

        public void DisplayMessage(string message, uint type) {
            if (OnShowMessage != null) {
                OnShowMessage(this, new DeviceSyncShowMessageEventArgs { Message = message, Type = (int)type });
            }
        }

        /// <summary>
        /// The int type is cast to SyncProgressType without checking, so a value not defined in the
        /// enum is passed on unchanged.
        /// </summary>
        public void ProgressUpdate(uint dictationIndex, uint percentProgress, int type) {
            if (OnProgressUpdate != null) {
                OnProgressUpdate(this, new DeviceSyncProgressEventArgs { Index = (int)dictationIndex, Percentage = (int)percentProgress, Type = (SyncProgressType)type });
            }
        }

        /// <summary>
        /// The COM object receives this instance here; the callback methods above are reached
        /// through that reference.
        /// </summary>
        public void Initialise(string deviceComponentGuid, string dictationPath) {
            if (_deviceSync != null) {
                _deviceSync.Initialise(deviceComponentGuid, dictationPath, this);
            }
        }

        /// <summary>
        /// Shutdown goes through the COM object's ApplicationShutdown call.
        /// </summary>
        public void Uninitialise() {
            if (_deviceSync != null) {
                _deviceSync.ApplicationShutdown();
            }
        }

        public void Open() {
            if (_deviceSync != null) {
                _deviceSync.Open();
            }
        }

        public void Close() {
            if (_deviceSync != null) {
                _deviceSync.Close();
            }
        }

        public void SetConfiguration(bool showProgress) {
            if (_deviceSync != null) {
                _deviceSync.SetConfiguration(showProgress);
            }
        }

        public void StartDownload() {
            if (_deviceSync != null) {
                _deviceSync.StartDownload();
            }
        }

        public void DownloadAcknowledged() {
            if (_deviceSync != null) {
                _deviceSync.DownloadAcknowledged();
            }
        }

        public void ResetDeviceSyncOnFailure() {
            if (_deviceSync != null) {
                _deviceSync.ResetDeviceSyncOnFailure();
            }
        }

        /// <summary>
        /// The int index is cast to uint, so -1 becomes 4294967295 on the COM side; the title comes
        /// back through the out parameter.
        /// </summary>
        public string GetDictationTitle(int index) {
            string title = string.Empty;
            if (_deviceSync != null) {
                _deviceSync.GetDictationTitle((uint)index, out title);
            }

            return title;
        }

        public void RequestDictation(int index, int dictationOrder) {
            if (_deviceSync != null) {
                _deviceSync.RequestDictation((uint)index, (uint)dictationOrder);
            }
        }

        /// <summary>
        /// Both index and property are cast to uint the same way as in GetDictationTitle; the
        /// result is whatever string the COM call writes to the out parameter.
        /// </summary>
        public string GetDictationProperty(int index, int property) {
            string value = string.Empty;
            if (_deviceSync != null) {
                _deviceSync.GetDictationProperty((uint)index, (uint)property, out value);
            }

            return value;
        }

        public void DeleteDictation(string originalFileName) {
            if (_deviceSync != null) {
                _deviceSync.DeleteDictation(originalFileName);
            }
        }
    }
}
