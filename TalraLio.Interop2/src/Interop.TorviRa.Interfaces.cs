/*
 * Declares managed views of native COM interfaces and coclasses so .NET code can drive a recording
 * and playback component through the runtime's COM interop. Each interface's GUID and member order
 * must match the native vtable or dispatch layout exactly, because the runtime binds calls by slot
 * position or DISPID rather than by name. Stream managers take commands and configuration
 * structures, sound device interfaces expose volume and IDs, and sound data and event interfaces
 * carry data buffers between the component and a registered handler. The two driver classes are
 * creatable coclasses whose methods are all carried out by the COM object, and the delegates give
 * the recorder control's dispatch events a managed form.
 */
namespace TalraLio.Interop2
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// InterfaceType(1) is InterfaceIsIUnknown: methods bind by vtable slot after the three
    /// IUnknown slots, and each void method is really an HRESULT call whose failure code the
    /// runtime throws as an exception.
    /// </summary>
    [ComImport, Guid("4F4841E2-5AAC-40AB-A995-07D2263B6219"), System.Runtime.InteropServices.InterfaceType(1)]
    public interface IBHSecurity3
    {
        void SetSecureSiteDetails([In] byte[] encryptionId, [In] int encryptionMode);
    }

    [ComImport, Guid("9BABE6AE-2C4F-4D16-94BF-0254C0A9C28E"), System.Runtime.InteropServices.InterfaceType(1)]
    public interface IBHSecurity4
    {
        /// <summary>
        /// The result comes back through the caller's int, which the callee may overwrite; ref also
        /// sends the caller's starting value in.
        /// </summary>
        void HasPasswordBeenValidated([In] ref int isValidated);
    }

    [ComImport, Guid("28F4DA96-AA05-485C-AF97-DDE05AA2DD80"), System.Runtime.InteropServices.InterfaceType(1)]
    public interface IBHSecurityEx
    {
        void ValidatePasswordIfNecessary();
    }

    [ComImport, Guid("76C2760F-3472-4289-B3CE-8EB2FCD15720"), System.Runtime.InteropServices.InterfaceType(1)]
    public interface IBHSoundData
    {
        void RegisterEventHandler([MarshalAs(UnmanagedType.Interface)] ConversionFilter pIEvents);
        void UnregisterEventHandler();
        /// <summary>
        /// With In and Out, the runtime copies pBuffer to native memory and copies the callee's
        /// writes back after the call, so the caller allocates it; pLength and pTime also travel
        /// both ways, so reread them after the call.
        /// </summary>
        void GetData([In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] pBuffer, [In, Out] ref int pLength, [In, Out] ref double pTime);
        /// <summary>
        /// pBuffer is only copied in, so changes the callee makes to it are not seen by the caller,
        /// while pLength can come back changed.
        /// </summary>
        void PutData([In, MarshalAs(UnmanagedType.LPArray)] byte[] pBuffer, [In, Out] ref int pLength);
        /// <summary>
        /// ref byte passes the address of one byte, so callers pass the first element of a buffer
        /// at least Length bytes long, e.g. ref buf[0] with buf.Length as Length; an empty array
        /// has no element to pass.
        /// </summary>
        void GetWaveformatEx(ref byte pWaveformatEx, int Length);
        void GetReadyBuffersTime(out double pLength);
    }

    [ComImport, Guid("B30E0D87-80BC-4A24-BC2C-7AAB6B825BFE"), System.Runtime.InteropServices.InterfaceType(1)]
    public interface IBHSoundDevice
    {
        void GetDeviceID(out uint DeviceId);
        void SetVolume([In] int Volume);
        void GetVolume(out int Volume);
    }

    [ComImport, Guid("B068353A-CFF8-4BA3-B22E-401EDABF764E"), System.Runtime.InteropServices.InterfaceType(1)]
    public interface IBHSoundDeviceConfiguration
    {
        /// <summary>
        /// The struct travels by reference in both directions, so its managed layout must match the
        /// native one field for field.
        /// </summary>
        void SetConfiguration2([In, Out, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);
        void GetConfiguration2([In, Out, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);
        void OnConfigChanged2(int NotifyMsg, int Value);
        void ReleaseDevices();
    }

    [ComImport, Guid("711D8173-3F99-4637-B8B8-9E0A017D9AE9"), System.Runtime.InteropServices.InterfaceType(1)]
    public interface IBHSoundDeviceManager
    {
        void InitialiseEvents([In, MarshalAs(UnmanagedType.Interface)] IBHConfigurationEvents pIConfigurationEvents);
        void GetRecordingDevice([MarshalAs(UnmanagedType.Interface)] out IBHSoundDevice pRecordingDevice);
        void GetPlaybackDevice([MarshalAs(UnmanagedType.Interface)] out IBHSoundDevice pPlaybackDevice);
    }

    [ComImport, Guid("067562F3-F0CE-4DA8-9ED4-7877C60B9262"), System.Runtime.InteropServices.InterfaceType(1)]
    public interface IBHSoundEvents
    {
        void StreamConnect([MarshalAs(UnmanagedType.Interface)] IBHSoundData pIData);
        void StreamDisconnect();
        void OnDataReady();
        void OnEndOfStream();
    }

    /// <summary>
    /// Dual interface: callable through its vtable here, while the DispId values number the members
    /// for IDispatch clients, so neither the order nor the ids may change.
    /// </summary>
    [ComImport, Guid("DE4AC8B2-C4BC-4C71-9432-7FF704F6CA25"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IBHSplitFileInfo
    {
        [DispId(1)]
        void GetFileName([MarshalAs(UnmanagedType.BStr)] out string fileName);
        [DispId(2)]
        void GetTimeInSeconds(out uint timeInSeconds);
        [DispId(3)]
        void GetTaskGuid(out Guid taskGuid);
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("65E9D2AF-0655-4997-A20B-73A746B2CCC8")]
    public interface IBHWavFileSplitter
    {
        [DispId(1)]
        void SplitWavFile([MarshalAs(UnmanagedType.LPWStr), In] string fileName, [In] uint numberOfPartitions, [In] uint overlapInSecs, out uint wavFileListSize, out TalraLio.Interop2.BHSplitFileInfo[] wavFileList);
    }

    /// <summary>
    /// The runtime does not lay inherited members into a COM interface's vtable, so the first
    /// sixteen methods repeat IStreamManager in the same order before the members this interface
    /// adds; reordering them shifts every later slot.
    /// </summary>
    [ComImport, Guid("08305269-A404-4384-905B-95E1B46052B6"), System.Runtime.InteropServices.InterfaceType(1)]
    public interface IRemoteStreamManager : TalraLio.Interop2.IStreamManager
    {
        void Initialise([MarshalAs(UnmanagedType.Interface)] IBHCommand pICommand);
        void Uninitialise();
        void Connect([MarshalAs(UnmanagedType.Interface)] IBHCommand pICommand);
        void Disconnect();
        void PreExportFile();
        void DoCommand([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command, int bLocal);
        void ProcessCommand([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        void GetState(ref int pLength, ref int pPosition, ref int pVolume, [ComAliasName("TalraLio.Interop2.RecordingState")] ref RecordingState pVORState);
        void GetLength(ref int pLength);
        void GetPosition(ref int pPosition);
        void SetPosition(int Position);
        void OnConfigChanged(int NotifyMsg, int Value);
        void GetConfiguration([ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);
        void SetConfiguration([ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);
        void GetControlDeviceSpecificInfo([ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration, [MarshalAs(UnmanagedType.BStr)] string currentDeviceID);
        void ConnectDevice([ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);
        /// <summary>
        /// Members from here on occupy the slots after the repeated IStreamManager block.
        /// </summary>
        void InitServerType(int Type);
        void RegisterEventHandler([MarshalAs(UnmanagedType.Interface)] ConversionFilter pIEvents);
        void UnregisterEventHandler();
        void GetRemoteMapperInfo(ref uint pVersion1, ref uint pVersion2);
        void GetData([In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] pBuffer, ref int pLength, ref double pTime);
        void PutData([MarshalAs(UnmanagedType.LPArray)] byte[] pBuffer, ref int pLength);
        void GetWaveformatEx(ref byte pWaveformatEx, int Length);
        void StreamConnect([MarshalAs(UnmanagedType.Interface)] IBHSoundData pIData);
        void StreamDisconnect();
        void OnDataReady();
        void OnEndOfStream();
    }

    [ComImport, Guid("45DA1C9B-2287-4DC5-92C0-596DE775B320"), System.Runtime.InteropServices.InterfaceType(1)]
    public interface IStreamManager
    {
        void Initialise([MarshalAs(UnmanagedType.Interface)] IBHCommand pICommand);
        void Uninitialise();
        void Connect([MarshalAs(UnmanagedType.Interface)] IBHCommand pICommand);
        void Disconnect();
        void PreExportFile();
        void DoCommand([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command, int bLocal);
        void ProcessCommand([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        /// <summary>
        /// Length, position, volume and recording state all come back from one call, each written
        /// back through its ref parameter.
        /// </summary>
        void GetState(ref int pLength, ref int pPosition, ref int pVolume, [ComAliasName("TalraLio.Interop2.RecordingState")] ref RecordingState pVORState);
        void GetLength(ref int pLength);
        void GetPosition(ref int pPosition);
        void SetPosition(int Position);
        void OnConfigChanged(int NotifyMsg, int Value);
        void GetConfiguration([ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);
        void SetConfiguration([ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);
        void GetControlDeviceSpecificInfo([ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration, [MarshalAs(UnmanagedType.BStr)] string currentDeviceID);
        void ConnectDevice([ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);
    }

    [ComImport, Guid("3162BEC3-B78B-47C6-A6BC-19A438A7CED8"), System.Runtime.InteropServices.InterfaceType(1)]
    public interface IStreamManagerConfiguration
    {
        void SetStreamManager([MarshalAs(UnmanagedType.Interface)] IStreamManager pStreamManager);
    }

    /// <summary>
    /// ComImport class: new MCIDriverClass() creates the COM object registered under this GUID as
    /// CLSID, and every extern method forwards to it; ClassInterfaceType.None means no extra class
    /// interface is generated.
    /// </summary>
    [ComImport, Guid("6CC58D07-E8AA-48C3-8A2B-406657BF0C96"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class MCIDriverClass : IBHCommandEvents, MCIDriver
    {
        public virtual extern void OnButtonUp([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        public virtual extern void OnButtonDown([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        public virtual extern void OnCommand([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        public virtual extern void Connect([MarshalAs(UnmanagedType.Interface)] IBHCommand pICommand);
        public virtual extern void Disconnect();
        public virtual extern void OnPositionChanged(int Position);
        public virtual extern void OnLengthChanged(int Length);
        public virtual extern void OnStateChanged(int Length, int Position, uint Volume, [ComAliasName("TalraLio.Interop2.RecordingState")] RecordingState VORState);
    }

    /// <summary>
    /// These are the native numbers and cross the boundary as plain ints, so they must stay as
    /// written; an int outside the three still converts to this enum without error.
    /// </summary>
    public enum RecordingState
    {
        RECORDINGSTATE_NONE = 0,
        RECORDINGSTATE_VOR_STOPPED = 1,
        RECORDINGSTATE_RECORDING = 2
    }

    /// <summary>
    /// Same pattern as MCIDriverClass, creating the coclass registered under this GUID.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("7E128A2A-C4E5-4FFD-B97B-69BEE60FAC57"), ClassInterface(ClassInterfaceType.None)]
    public class SerialFPDriverClass : IBHCommandEvents, SerialFPDriver
    {
        public virtual extern void OnButtonUp([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        public virtual extern void OnButtonDown([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        public virtual extern void OnCommand([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        public virtual extern void Connect([MarshalAs(UnmanagedType.Interface)] IBHCommand pICommand);
        public virtual extern void Disconnect();
        public virtual extern void OnPositionChanged(int Position);
        public virtual extern void OnLengthChanged(int Length);
        public virtual extern void OnStateChanged(int Length, int Position, uint Volume, [ComAliasName("TalraLio.Interop2.RecordingState")] RecordingState VORState);
    }

    /// <summary>
    /// InterfaceType(2) makes this a pure dispinterface, so calls arrive by DispId through
    /// IDispatch::Invoke and member order does not matter, but the ids do.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("E7990A42-8054-47EC-9D30-4CDB0FA29A10"), System.Runtime.InteropServices.InterfaceType(2)]
    public interface _IBHRecorderCtrlEvents
    {
        /// <summary>
        /// PreserveSig keeps each signature exactly as declared, so no HRESULT is added or turned
        /// into an exception.
        /// </summary>
        [DispId(1), PreserveSig]
        void OnCommand([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        [DispId(2), PreserveSig]
        void OnLengthChanged(int Length);
        [DispId(3), PreserveSig]
        void OnPositionChanged(int Position);
        [DispId(4), PreserveSig]
        void StateChange(int Length, int Position, int Volume, [ComAliasName("TalraLio.Interop2.RecordingState")] RecordingState VORState);
    }

    /// <summary>
    /// Handler types shaped like the dispinterface's methods, one per DispId, hidden from COM by
    /// ComVisible(false).
    /// </summary>
    [ComVisible(false)]
    public delegate void _IBHRecorderCtrlEvents_OnCommandEventHandler([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);

    [ComVisible(false)]
    public delegate void _IBHRecorderCtrlEvents_OnLengthChangedEventHandler(int Length);

    [ComVisible(false)]
    public delegate void _IBHRecorderCtrlEvents_OnPositionChangedEventHandler(int Position);

    [ComVisible(false)]
    public delegate void _IBHRecorderCtrlEvents_StateChangeEventHandler(int Length, int Position, int Volume, [ComAliasName("TalraLio.Interop2.RecordingState")] RecordingState VORState);
}
