/*
 * Declares the managed shapes of a set of COM interfaces so .NET code can drive a native recorder
 * component and take its callbacks. The runtime's COM wrapper supplies every method body, and
 * since no method preserves its signature, a failing HRESULT surfaces as a managed exception.
 * Several interfaces pair a calling side with a callback side: IBHCommand takes an
 * IBHCommandEvents sink, IBHPasswordRegistration takes an IBHPasswordManager whose
 * ValidatePassword is handed an IBHSecurity, and IBHErrorConfiguration takes an IBHErrorHandler.
 * Configuration crosses as a CONFIGURATION_DATA structure passed by reference. COM binds IUnknown
 * and dual interfaces by slot, so the method order in each declaration must match the native
 * vtable.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace TalraLio.Interop2 {
    /// <summary>
    /// Dual interface: early-bound callers reach members through the vtable in declaration order,
    /// while late-bound callers use the DispId values, so both the order and the ids have to stay
    /// in step with the native type library.
    /// </summary>
    [Guid("7F9A062E-311A-472C-9FB7-C8238B8CDCD0"), ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IBHRecorderCtrl {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void Open([MarshalAs(UnmanagedType.BStr)] string bstrFile);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void New([MarshalAs(UnmanagedType.BStr)] string bstrFile);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void Close();
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void SetPosition(int Position);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        void DoCommand([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall)]
        void Import();
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
        void Export();
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall)]
        void ImportFile([MarshalAs(UnmanagedType.BStr)] string FromFile, [MarshalAs(UnmanagedType.BStr)] string ToFile);
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
        void SetCurrentBookmark([MarshalAs(UnmanagedType.BStr)] string bookmarkTitle, [MarshalAs(UnmanagedType.BStr)] string bookmarkNotes);
        /// <summary>
        /// A managed object passed here reaches native code through a COM callable wrapper, so it
        /// has to implement IStreamManager to be accepted.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        void SetStreamManager([MarshalAs(UnmanagedType.Interface)] IStreamManager pStreamManager);
    }
    [Guid("B1BF2CFE-FB20-4787-83C2-58AAFB9428CF"), ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IBHConfigurationHelper {
        [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall)]
        void GetConfiguration([In, Out, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);
        [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall)]
        void SetConfiguration([In, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);
    }
    [Guid("E54DF5EF-FCF8-4AA5-ABBD-98CDCA79263D"), ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IBHConfigurationHelper2 : IBHConfigurationHelper {
        [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall)]
        new void GetConfiguration([In, Out, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020001)]
        new void SetConfiguration([In, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);
        /// <summary>
        /// These two members extend the base layout; inserting any member above them would shift
        /// their slots and misroute calls.
        /// </summary>
        [DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall)]
        void GetHardwareConfiguration([In, Out, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);
        [DispId(0x60030001), MethodImpl(MethodImplOptions.InternalCall)]
        void InteractiveUpdate([In] uint Property, [In] int Value);
    }
    /// <summary>
    /// FNonExtensible means late-bound callers cannot add members at run time, so only the six
    /// declared DispIds exist on this interface.
    /// </summary>
    [Guid("BCE842EF-5BB5-4884-96D3-7D0BB5E68AB2"), ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface IBHMixer {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void SetRecordingVolume([In] uint DeviceId, [In] int Volume);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void GetRecordingVolume([In] uint DeviceId, out int minVolume, out int maxVolume, out int currentVolume);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        void SetPlaybackVolume([In] uint DeviceId, [In] int Volume);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void GetPlaybackVolume([In] uint DeviceId, out int minVolume, out int maxVolume, out int currentVolume);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void SetMasterVolume([In] uint DeviceId, [In] int Volume);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        void GetMasterVolume([In] uint DeviceId, out int minVolume, out int maxVolume, out int currentVolume);
    }
    /// <summary>
    /// Plain IUnknown interface with no DispIds, so binding is by slot only. Its method has the
    /// same parameters as IBHConfigurationHelper2.InteractiveUpdate, but the two belong to separate
    /// interfaces with separate identities.
    /// </summary>
    [Guid("A2D440E6-01A0-469E-BFFF-2C62BB155EB8"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBHConfigurationEvents {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InteractiveUpdate(uint Property, int Value);
    }
    [ComImport, Guid("B0A4ADFA-A5FB-4AF2-BA9E-C28CAE1D2D52"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBHConfigurationEvents2 {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Initialise();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Uninitialise();
    }
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("3A8B23F2-8314-4FD0-BED0-C953CD0ECC5E")]
    public interface IBHImport {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ImportFile([MarshalAs(UnmanagedType.BStr)] string FromFile, [MarshalAs(UnmanagedType.BStr)] string ToFile);
    }
    [ComImport, Guid("59ABF784-3E09-4CFB-BF9E-D6DD02D92493"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBHExport {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ExportFile([MarshalAs(UnmanagedType.BStr)] string bstrFile);
    }
    [ComImport, Guid("F655D972-D11D-46AD-A8A2-A5F36C51993F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBHPasswordManager {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RetrievePassword([MarshalAs(UnmanagedType.BStr)] out string Password);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ValidatePassword([In, MarshalAs(UnmanagedType.Interface)] IBHSecurity pSecurity);
    }
    [ComImport, Guid("B08D360E-5D6E-44C8-8A42-8FF14A6EA824"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBHPasswordRegistration {
        /// <summary>
        /// A managed manager passed here is reached by native code through a COM callable wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Register([In, MarshalAs(UnmanagedType.Interface)] IBHPasswordManager passwordManager);
    }
    [ComImport, Guid("AE493F16-D10E-46FA-9C60-522405C1BDDA"), TypeLibType(TypeLibTypeFlags.FOleAutomation), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBHSecurity {
        /// <summary>
        /// Flags travel as 32-bit integers, and a by-ref int is both sent and read back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPasswordProtected(ref int pbProtected);
        /// <summary>
        /// Unlike the BSTR parameters elsewhere, Password is marshalled as a null-terminated UTF-16
        /// pointer that the marshaller allocates for the call and frees afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetPasswordProtected(int bProtected, [MarshalAs(UnmanagedType.LPWStr)] string Password);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CheckPassword([MarshalAs(UnmanagedType.LPWStr)] string Password);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CanPasswordProtect(ref int pVal);
    }
    [Guid("DFC0C30E-54E5-46CC-BE08-0D407FB0C843"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBHSecurity2 {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsFileEncrypted(ref int pbEncrypted);
    }
    [ComImport, Guid("D0038257-4880-4387-9879-8D686F3FE47F"), TypeLibType(TypeLibTypeFlags.FOleAutomation), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBHCommand {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Open([MarshalAs(UnmanagedType.BStr)] string bstrFile);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void New([MarshalAs(UnmanagedType.BStr)] string bstrFile);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Close();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DoButtonDown([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DoButtonUp([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DoCommand([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        /// <summary>
        /// Registration and removal take the same IBHCommandEvents type, so a caller keeps the sink
        /// object it registered in order to pass it back when unregistering.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RegisterCommandEventHandler([MarshalAs(UnmanagedType.Interface)] IBHCommandEvents pIEvents);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UnregisterCommandEventHandler([MarshalAs(UnmanagedType.Interface)] IBHCommandEvents pIEvents);
        /// <summary>
        /// In and Out on a by-ref int make the caller's starting value travel in as well as the
        /// result coming back; the plain ref getters below marshal an int the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLength([In, Out] ref int pLength);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetPosition(int Position);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPosition(ref int pPosition);
        /// <summary>
        /// Returns length, position, volume and recording state together, so all four values come
        /// from a single round trip.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetState(ref int pLength, ref int pPosition, ref int pVolume, [ComAliasName("TalraLio.Interop2.RecordingState")] ref RecordingState pVORState);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetReadOnly(int newVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetReadOnly(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Import();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Export();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ImportFile([MarshalAs(UnmanagedType.BStr)] string FromFile, [MarshalAs(UnmanagedType.BStr)] string ToFile);
    }
    [Guid("08662354-C598-4067-8CB4-8DF905B1AD7B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport]
    public interface IBHErrors {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetMessageCount(ref int pCount);
        /// <summary>
        /// All five outputs are by-ref, so the caller supplies initialised variables. A null string
        /// goes in as a null BSTR, and the returned BSTR replaces it as a managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void PopHead([MarshalAs(UnmanagedType.BStr)] ref string pDate, [MarshalAs(UnmanagedType.BStr)] ref string pFile, ref int pLine, [MarshalAs(UnmanagedType.BStr)] ref string pMessage, ref int pDisplayMsgBox);
    }
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("3231C8A2-6E09-4553-9715-3E1F30F8AD5D")]
    public interface IBHErrorConfiguration {
        /// <summary>
        /// The handler passed here implements IBHErrorHandler, whose DisplayError receives a
        /// message together with an integer level.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RegisterErrorHandler([In, MarshalAs(UnmanagedType.Interface)] IBHErrorHandler pErrorHandler);
    }
    [Guid("8A7D0E6B-41BA-4EEC-8DD3-A97EC9883FC0"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBHErrorHandler {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DisplayError([In, MarshalAs(UnmanagedType.BStr)] string message, [In] int level);
    }
    [ComImport, Guid("38627D37-5D0E-4E8D-88AA-A933881A48EF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBHDeviceInfo {
        /// <summary>
        /// A managed bool out parameter marshals by default as a 4-byte Win32 BOOL, where any
        /// non-zero value reads as true.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsConnected(out bool bConnected);
    }
    [Guid("BADCB6E0-B949-40B0-872F-31583DE8BB45"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBHDeviceEvents {
        /// <summary>
        /// The structure is passed by reference as input only, so the caller's copy is sent to the
        /// handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ConnectDevice([In, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);
    }
    /// <summary>
    /// Not related to IBHConfigurationHelper or IBHConfigurationHelper2 in the type system: it has
    /// its own identity and takes a whole IBHConfiguration object rather than a structure.
    /// </summary>
    [Guid("C15F0B99-5C5C-48DA-85E8-78C19B040EEB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport, TypeLibType(TypeLibTypeFlags.FNonExtensible)]
    public interface IBHConfigurationHelper3 {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetConfiguration([In, MarshalAs(UnmanagedType.Interface)] IBHConfiguration configuration);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCommsConfigurationType(out int commsType);
    }
    [Guid("53159716-037F-4B7F-9A60-AB2B315269C6"), TypeLibType(TypeLibTypeFlags.FNonExtensible), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport]
    public interface IBHCommsProtocol {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsConfigurationClient(out int pIsConfigClient);
        /// <summary>
        /// riid is passed by value as a 16-byte GUID, and the instance comes back as a raw IUnknown
        /// in a managed wrapper, so the caller casts it to the interface it asked for.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateInstanceBHComms([MarshalAs(UnmanagedType.BStr)] string progId, Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object pInstance);
    }
    [Guid("D9E1014A-261D-475E-9040-2425AF7B316D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport]
    public interface IBHConfiguration {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetConfiguration([In, Out, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetConfiguration([In, Out, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnConfigChanged(int NotifyMsg, int Value);
        /// <summary>
        /// The parent window handle travels as a remotable handle structure by reference rather
        /// than as an IntPtr, while the tagRECT bounds are copied by value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateConfigDialog([ComAliasName("TalraLio.Interop2.wireHWND")] ref _RemotableHandle hwndParent, tagRECT Bounds);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DestroyConfigDialog();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ShowWindow(int nCmdShow);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateData(int bSave);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetVersionInfo(out uint pVersion1, out uint pVersion2);
        /// <summary>
        /// Takes the structure in and out plus a BSTR device id, the same shape as
        /// IBHConfigurationControl.GetControlDeviceSpecificInfo.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetControlDeviceSpecificInfo([In, Out, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration, [MarshalAs(UnmanagedType.BStr)] string currentDeviceID);
    }
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("8F4B58CC-3CC8-4DD8-86CE-9180F085618C")]
    public interface IBHCommsVersion {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CheckCommsCompatibility();
    }
    /// <summary>
    /// Callback side of IBHCommand: RegisterCommandEventHandler accepts this type, Connect hands it
    /// the IBHCommand it is attached to, and the remaining members deliver button, command,
    /// position, length and state notifications.
    /// </summary>
    [ComImport, Guid("5B6482FE-62BC-4F9D-ADFB-5035160E97AF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBHCommandEvents {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnButtonUp([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnButtonDown([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnCommand([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Connect([MarshalAs(UnmanagedType.Interface)] IBHCommand pICommand);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Disconnect();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnPositionChanged(int Position);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnLengthChanged(int Length);
        /// <summary>
        /// Carries the same four values that IBHCommand.GetState reports through its by-ref
        /// parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnStateChanged(int Length, int Position, uint Volume, [ComAliasName("TalraLio.Interop2.RecordingState")] RecordingState VORState);
    }
    /// <summary>
    /// With no InterfaceType attribute the runtime treats this interface as dual, so its members
    /// are bound by vtable slot in declaration order.
    /// </summary>
    [Guid("0FEFFC98-A31C-4103-A1D5-4F7C01228F9F"), ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface IBHConfigurationControl {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Initialise([ComAliasName("TalraLio.Interop2.wireHWND")] ref _RemotableHandle hwndParent);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ShowSystrayControl();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void HideSystrayControl();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPropertySheetPageCount(ref int pCount);
        /// <summary>
        /// Index pairs with the count from GetPropertySheetPageCount, and the sheet window handle
        /// is passed as a remotable handle structure by reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreatePropertyPage(int Index, [ComAliasName("TalraLio.Interop2.wireHWND")] ref _RemotableHandle hwndSheet);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SaveConfiguration();
        /// <summary>
        /// The caller's structure is sent in, and whatever the component writes into it is copied
        /// back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RefreshInputDeviceInformation([In, Out, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetControlDeviceSpecificInfo([In, Out, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration, [MarshalAs(UnmanagedType.BStr)] string currentDeviceID);
    }
}
