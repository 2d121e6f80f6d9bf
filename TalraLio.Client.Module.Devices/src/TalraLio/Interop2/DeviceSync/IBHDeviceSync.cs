/*
 * Declares the COM interfaces for device sync. IBHDeviceSync1 is the object the client calls. The
 * IBHDeviceSyncCallback object passed to Initialise receives new-dictation, finish,
 * dictation-ready and message notifications. IBHDeviceSyncCallback2 separately carries progress
 * updates. Strings cross as BSTR and indexes as unsigned integers.
 */
using System;
using System.Runtime.InteropServices;

namespace TalraLio.Interop2.DeviceSync
{
    /// <summary>
    /// With ComImport, the order of declared methods must follow the COM vtable, so reordering or
    /// inserting members makes calls reach the wrong function.
    /// </summary>
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("7574CB2A-8D74-42A0-AFF0-8E483E824BF3")]
    public interface IBHDeviceSync1
    {
        /// <summary>
        /// The callback object is handed over here, so notifications can only arrive after
        /// Initialise.
        /// </summary>
        void Initialise([In()] [MarshalAs(UnmanagedType.BStr)] string DeviceComponentGuid, [In()] [MarshalAs(UnmanagedType.BStr)] string DictationPath, [In()] [MarshalAs(UnmanagedType.Interface)] IBHDeviceSyncCallback pI);
        void DeleteDictation([In()] [MarshalAs(UnmanagedType.BStr)] string DeleteDictation);
        void Open();
        void Close();
        void DownloadAcknowledged();
        void SetConfiguration([In()] bool bShowProgress);
        void ApplicationShutdown();
        void StartDownload();
        /// <summary>
        /// Values come back through BSTR out parameters, not return values.
        /// </summary>
        void GetDictationTitle([In()] uint Index, [Out()] [MarshalAs(UnmanagedType.BStr)] out string pTitle);
        void RequestDictation([In()] uint Index, [In()] uint DictationOrder);
        void ResetDeviceSyncOnFailure();
        void GetDictationProperty([In()] uint Index, [In()] uint Property, [Out()] [MarshalAs(UnmanagedType.BStr)] out string pPropertyValue);
    }

    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("93A2D3C1-64F3-42D5-A38A-FAEE7BE00D15")]
    public interface IBHDeviceSyncCallback
    {
        void NewDictationsAvailable([In()] int NumDictations);
        /// <summary>
        /// Success arrives as an int, not a bool.
        /// </summary>
        void FinishDownload([In()] int bDeviceSyncSucceeded);
        void DictationReady([In()] [MarshalAs(UnmanagedType.BStr)] string ImportedFilename, [In()] [MarshalAs(UnmanagedType.BStr)] string OriginalFilename, [In()] [MarshalAs(UnmanagedType.BStr)] string Length, [In()] uint Index);
        void DisplayMessage([In()] [MarshalAs(UnmanagedType.BStr)] string Message, [In()] uint Type);
    }

    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("2A17EEBD-560D-4DB2-B426-2B7D828D6023")]
    public interface IBHDeviceSyncCallback2
    {
        /// <summary>
        /// Type is a signed int while the index and percent are unsigned.
        /// </summary>
        void ProgressUpdate([In()] uint DictationIndex, [In()] uint PercentProgress, [In()] int Type);
    }
}
