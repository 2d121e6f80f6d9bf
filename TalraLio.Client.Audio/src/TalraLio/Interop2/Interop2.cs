/*
 * Declares managed views of COM interfaces and structures that a native audio component exposes or
 * calls back into, covering command and playback control, configuration, security and error
 * display. Every type carries TypeIdentifier, so the CLR treats it as an embedded interop type
 * equivalent to any other declaration with the same scope GUID and name. Methods have no managed
 * bodies and are dispatched through the COM vtable. Interfaces marked InterfaceType(1) are
 * IUnknown-based, so their member order fixes the vtable slots: reordering, inserting or removing
 * a member misroutes calls to the native object. Because PreserveSig is not set, a failing HRESULT
 * surfaces as a managed exception rather than a return value.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TalraLio.Interop2
{
    /// <summary>
    /// Members take implicit values 0, 1 and 2 in declaration order, and native code sees them as
    /// those integers, so reordering them changes their meaning.
    /// </summary>
    [TypeIdentifier("8088cf1f-b503-4b8a-a946-4a85abd70e6e", "TalraLio.Interop2.RecordingState")]
    public enum RecordingState
    {
        RECORDINGSTATE_NONE,
        RECORDINGSTATE_VOR_STOPPED,
        RECORDINGSTATE_RECORDING
    }

    /// <summary>
    /// Four sequential 32-bit ints with 4-byte packing give a 16-byte layout that matches the Win32
    /// RECT structure passed by value to CreateConfigDialog.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [TypeIdentifier("8088cf1f-b503-4b8a-a946-4a85abd70e6e", "TalraLio.Interop2.tagRECT")]
    public struct tagRECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    /// <summary>
    /// Explicit layout puts both members at offset 0, so they share the same four bytes and writing
    /// one overwrites the other.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 4)]
    [TypeIdentifier("8088cf1f-b503-4b8a-a946-4a85abd70e6e", "TalraLio.Interop2.__MIDL_IWinTypes_0009")]
    public struct __MIDL_IWinTypes_0009
    {
        [FieldOffset(0)]
        public int hInproc;

        [FieldOffset(0)]
        public int hRemote;
    }

    /// <summary>
    /// Sequential layout places the union after fContext, giving an 8-byte structure that
    /// CreateConfigDialog receives by reference as its parent window handle.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [TypeIdentifier("8088cf1f-b503-4b8a-a946-4a85abd70e6e", "TalraLio.Interop2._RemotableHandle")]
    public struct _RemotableHandle
    {
        public int fContext;
        public __MIDL_IWinTypes_0009 u;
    }

    /// <summary>
    /// IUnknown-based interface with a single member; the answer comes back through an out
    /// parameter, so the caller need not initialise it.
    /// </summary>
    [Guid("53159716-037F-4B7F-9A60-AB2B315269C6")]
    [InterfaceType(1)]
    [ComImport]
    [TypeIdentifier]
    public interface IBHCommsProtocol
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void IsConfigurationClient(out int pIsConfigClient);
    }

    [Guid("AE493F16-D10E-46FA-9C60-522405C1BDDA")]
    [InterfaceType(1)]
    [ComImport]
    [TypeIdentifier]
    public interface IBHSecurity
    {
        /// <summary>
        /// The ref parameter is marshalled both ways, so the caller must assign it before the call
        /// and reads the native result from it afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GetPasswordProtected(ref int pbProtected);

        /// <summary>
        /// LPWStr passes the password as a null-terminated UTF-16 pointer; the marshaller frees its
        /// temporary copy when the call returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SetPasswordProtected(int bProtected, 
            [MarshalAs(UnmanagedType.LPWStr)] 
            string Password);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void CheckPassword([MarshalAs(UnmanagedType.LPWStr)] 
            string Password);
    }

    [Guid("4F4841E2-5AAC-40AB-A995-07D2263B6219")]
    [InterfaceType(1)]
    [ComImport]
    [TypeIdentifier]
    public interface IBHSecurity3
    {
        /// <summary>
        /// The byte array has no MarshalAs, so the COM interop default marshals it as a SAFEARRAY
        /// that carries its own length.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SetSecureSiteDetails([In] byte[] encryptionId, [In] int encryptionMode);
    }


    /// <summary>
    /// Main control surface for a native recording document: files are opened or created, driven by
    /// command codes, and observed through a registered event sink.
    /// </summary>
    [TypeIdentifier]
    [Guid("D0038257-4880-4387-9879-8D686F3FE47F")]
    [InterfaceType(1)]
    [ComImport]
    public interface IBHCommand
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Open([In][MarshalAs(UnmanagedType.BStr)] string bstrFile);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void New([In][MarshalAs(UnmanagedType.BStr)] string bstrFile);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Close();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void DoButtonDown(CommandType command);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void DoButtonUp(CommandType command);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void DoCommand(CommandType command);
        /// <summary>
        /// Passes a managed IBHCommandEvents implementation to native code as a COM interface
        /// pointer, so its callbacks run managed code.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void RegisterCommandEventHandler([In][MarshalAs(UnmanagedType.Interface)] IBHCommandEvents pIEvents);
        /// <summary>
        /// Takes the same interface type as registration; the instance passed here should be the
        /// one that was registered.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void UnregisterCommandEventHandler([In][MarshalAs(UnmanagedType.Interface)] IBHCommandEvents pIEvents);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GetLength([In][Out][MarshalAs(UnmanagedType.I4)] ref int pLength);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SetPosition(int Position);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GetPosition(ref int pPosition);
        /// <summary>
        /// Reads length, position, volume and recording state in one call instead of separate
        /// GetLength and GetPosition calls; all four arguments are ref, so each must be initialised
        /// first.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GetState(
            ref int pLength, 
            ref int pPosition, 
            ref int pVolume, 
            ref RecordingState pVORState);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SetReadOnly(int newVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GetReadOnly(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Import();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Export();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void ImportFile(
            [In][MarshalAs(UnmanagedType.BStr)] string FromFile,
            [In][MarshalAs(UnmanagedType.BStr)] string ToFile);
    }

    /// <summary>
    /// Callback interface that managed code implements and hands to RegisterCommandEventHandler,
    /// after which native code invokes these members to report button, command, position, length
    /// and state changes.
    /// </summary>
    [Guid("5B6482FE-62BC-4F9D-ADFB-5035160E97AF")]
    [InterfaceType(1)]
    [ComImport]
    [TypeIdentifier]
    public interface IBHCommandEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void OnButtonUp(CommandType command);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void OnButtonDown(CommandType command);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void OnCommand(CommandType command);
        /// <summary>
        /// Hands the sink the command object it is attached to, and Disconnect ends that link.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Connect([In][MarshalAs(UnmanagedType.Interface)] IBHCommand pICommand);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Disconnect();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void OnPositionChanged(int Position);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void OnLengthChanged(int Length);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void OnStateChanged(
            int Length, 
            int Position, 
            uint Volume, 
            RecordingState VORState);
    }

    /// <summary>
    /// No InterfaceType is given, so the default dual interface is used, and GetConfiguration is
    /// bound by the DispId shown as well as its vtable slot.
    /// </summary>
    [Guid("E54DF5EF-FCF8-4AA5-ABBD-98CDCA79263D")]
    [TypeIdentifier]
    [ComImport]
    public interface IBHConfigurationHelper2: IBHConfigurationHelper
    {
        /// <summary>
        /// The structure is passed by reference with In and Out, so native changes are copied back
        /// and the caller sees the filled configuration after the call.
        /// </summary>
        [DispId(1610743808)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GetConfiguration([In][Out] ref CONFIGURATION_DATA pConfiguration);
    }

    /// <summary>
    /// IUnknown-based pair of parameterless notifications with no data passed in either direction.
    /// </summary>
    [Guid("B0A4ADFA-A5FB-4AF2-BA9E-C28CAE1D2D52")]
    [InterfaceType(1)]
    [ComImport]
    [TypeIdentifier]
    public interface IBHConfigurationEvents2
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Initialise();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Uninitialise();
    }

    /// <summary>
    /// The configuration structure goes by pointer, and with only In, the marshaller is not asked
    /// to copy native changes back.
    /// </summary>
    [Guid("BADCB6E0-B949-40B0-872F-31583DE8BB45")]
    [InterfaceType(1)]
    [ComImport]
    [TypeIdentifier]
    public interface IBHDeviceEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void ConnectDevice([In] ref CONFIGURATION_DATA pConfiguration);
    }

    /// <summary>
    /// Set takes a whole IBHConfiguration object rather than a structure, and the comms type is
    /// returned through an out parameter.
    /// </summary>
    [TypeIdentifier]
    [InterfaceType(1)]
    [Guid("C15F0B99-5C5C-48DA-85E8-78C19B040EEB")]
    [ComImport]
    public interface IBHConfigurationHelper3
    {       
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SetConfiguration([In][MarshalAs(UnmanagedType.Interface)] IBHConfiguration configuration);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GetCommsConfigurationType(out int commsType);
    }

    /// <summary>
    /// Configuration object that both reads and writes the shared CONFIGURATION_DATA structure and
    /// hosts a native configuration dialog inside a caller-supplied parent window.
    /// </summary>
    [InterfaceType(1)]
    [ComImport]
    [TypeIdentifier]
    [Guid("D9E1014A-261D-475E-9040-2425AF7B316D")]
    public interface IBHConfiguration
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = (MethodCodeType.Native | MethodCodeType.Runtime))]
        void SetConfiguration([In][Out] ref CONFIGURATION_DATA pConfiguration);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = (MethodCodeType.Native | MethodCodeType.Runtime))]
        void GetConfiguration([In][Out] ref CONFIGURATION_DATA pConfiguration);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = (MethodCodeType.Native | MethodCodeType.Runtime))]
        void OnConfigChanged(int NotifyMsg, int Value);
        /// <summary>
        /// The parent handle goes by reference as a _RemotableHandle and the bounds by value as a
        /// tagRECT, so both structure layouts must stay as declared.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = (MethodCodeType.Native | MethodCodeType.Runtime))]
        void CreateConfigDialog(ref _RemotableHandle hwndParent, tagRECT Bounds);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = (MethodCodeType.Native | MethodCodeType.Runtime))]
        void DestroyConfigDialog();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = (MethodCodeType.Native | MethodCodeType.Runtime))]
        void ShowWindow(int nCmdShow);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = (MethodCodeType.Native | MethodCodeType.Runtime))]
        void UpdateData(int bSave);
        /// <summary>
        /// Both version values are out parameters and need no initial value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GetVersionInfo(out uint pVersion1, out uint pVersion2);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GetControlDeviceSpecificInfo([In][Out] ref CONFIGURATION_DATA pConfiguration, [In] [MarshalAs(UnmanagedType.BStr)] string currentDeviceID);
    }

    /// <summary>
    /// The message travels as a BSTR that the marshaller allocates for the call and frees
    /// afterwards; level is passed through as a plain int.
    /// </summary>
    [Guid("8A7D0E6B-41BA-4EEC-8DD3-A97EC9883FC0")]
    [InterfaceType(1)]
    [ComImport]
    [TypeIdentifier]
    public interface IBHErrorHandler
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void DisplayError(
            [In][MarshalAs(UnmanagedType.BStr)] string message, 
            [In] int level);
    }
}
