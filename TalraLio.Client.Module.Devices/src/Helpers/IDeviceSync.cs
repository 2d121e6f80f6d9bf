/*
 * Managed contract for a device sync session. Its methods follow IBHDeviceSync1 with int indexes
 * and return values in place of out strings. Its five events correspond by name to the callback
 * methods in Interop2.
 */
using TalraLio.Client.Module.Devices.Model;
using TalraLio.NetCommon;
using System;

namespace TalraLio.Client.Module.Devices.Helpers
{
    /// <summary>
    /// Handlers find ready dictations by matching Index on their task lists.
    /// </summary>
    public interface IDeviceSync
    {
        event EventHandler<DeviceSyncNewDictationsAvailableEventArgs> OnNewDictationsAvailable;
        event EventHandler<DeviceSyncFinishedEventArgs> OnFinished;
        event EventHandler<DeviceSyncDictationReadyEventArgs> OnDictationReady;
        event EventHandler<DeviceSyncShowMessageEventArgs> OnShowMessage;
        event EventHandler<DeviceSyncProgressEventArgs> OnProgressUpdate;
        /// <summary>
        /// Takes the component Guid as a string plus the folder for dictation files.
        /// </summary>
        void Initialise(string deviceComponentGuid, string dictationPath);
        void Uninitialise();
        void Open();
        void Close();
        void SetConfiguration(bool showProgress);
        void StartDownload();
        void DownloadAcknowledged();
        void ResetDeviceSyncOnFailure();
        string GetDictationTitle(int index);
        /// <summary>
        /// dictationOrder gives the position in which this dictation is requested.
        /// </summary>
        void RequestDictation(int index, int dictationOrder);
        /// <summary>
        /// The property number selects which value comes back as a string.
        /// </summary>
        string GetDictationProperty(int index, int property);
        void DeleteDictation(string originalFileName);
    }
}
