/*
 * COM interop declarations for a command, event, configuration and error component. IBHCommand
 * sends button-down, button-up and single commands, IBHCommandEvents receives commands, connection
 * changes, position, length and recording state, IBHConfiguration swaps a large CONFIGURATION_DATA
 * struct in both directions, and IBHErrors reads queued messages. Every interface is
 * IUnknown-based (InterfaceType 1), so each member binds to the native vtable slot given by its
 * declared position, and members must not be reordered or inserted. Every type carries
 * TypeIdentifier, so the runtime treats it as equivalent to any type with the same GUID or scoped
 * name from another assembly.
 */
namespace TalraLio.Interop2
{
    /// <summary>
    /// The GUID is the interface identity used both for QueryInterface and for type-equivalence
    /// matching, so it must stay unchanged.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("D0038257-4880-4387-9879-8D686F3FE47F")]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(1)]
    [global::System.Runtime.InteropServices.ComImport()]
    public interface IBHCommand
    {

        /// <summary>
        /// CommandType crosses the COM boundary as its 32-bit numeric value, so BHCOMMAND_PLAY
        /// arrives as 5.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DoButtonDown(CommandType command);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DoButtonUp(CommandType command);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DoCommand(CommandType command);
    }

    /// <summary>
    /// The event-side counterpart: its Connect receives an IBHCommand, the same parameter type that
    /// IControlWorker.Connect takes.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("5B6482FE-62BC-4F9D-ADFB-5035160E97AF")]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(1)]
    [global::System.Runtime.InteropServices.ComImport()]
    public interface IBHCommandEvents
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnButtonUp(CommandType command);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnButtonDown(CommandType command);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnCommand(CommandType command);

        /// <summary>
        /// MarshalAs Interface makes the marshaler wrap the incoming native pointer in a runtime
        /// callable wrapper typed as IBHCommand.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Connect([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)] IBHCommand pICommand);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Disconnect();

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnPositionChanged(int Position);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnLengthChanged(int Length);

        /// <summary>
        /// Reports length, position, volume and recording state in one call; Volume is the only
        /// unsigned value of the four.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnStateChanged(int Length, int Position, uint Volume, RecordingState VORState);
    }

    /// <summary>
    /// Sequential layout means field order and types define the native layout, so fields must not
    /// be reordered, inserted or retyped. Pack = 4 caps alignment at 4 bytes, so on 64-bit builds
    /// the 8-byte BSTR pointers are not padded out to 8-byte boundaries.
    /// </summary>
    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute("8088cf1f-b503-4b8a-a946-4a85abd70e6e", "TalraLio.Interop2.CONFIGURATION_DATA")]
    public struct CONFIGURATION_DATA
    {

        public int AutoBackspace;

        public int PlaybackDevice;

        public int PlaybackVolume;

        /// <summary>
        /// Each adjustable value is followed by a Min/Max pair; the struct itself does not check
        /// that the value lies between them.
        /// </summary>
        public int PlaybackRangeMin;

        public int PlaybackRangeMax;

        public int PlaybackSpeed;

        public int PlaybackSpeedRangeMin;

        public int PlaybackSpeedRangeMax;

        public int MasterVolume;

        public int MasterRangeMin;

        public int MasterRangeMax;

        public int RecordingDevice;

        public int RecordingVolume;

        public int RecordingRangeMin;

        public int RecordingRangeMax;

        public int VORThreshhold;

        public int VORRangeMin;

        public int VORRangeMax;

        public int WindingSpeed;

        public int WindingSpeedRangeMin;

        public int WindingSpeedRangeMax;

        public int Options;

        /// <summary>
        /// Each string field is marshaled as a separately allocated BSTR, and a null string goes
        /// across as a null BSTR.
        /// </summary>
        [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string RecordingDeviceNames;

        [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string PlaybackDeviceNames;

        [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string RecordingFormats;

        [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string AudioFormats;

        [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string SelectedQuality;

        [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string ControlDevices;

        [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string ControlComponents;

        [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string SelectedDevice;

        [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string SerialPort;

        [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string RecordingDeviceName;

        [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string PlaybackDeviceName;

        public int SelectAudioDeviceByName;

        public int FP_LButton;

        public int FP_RButton;

        public int FP_TButton;

        public int SM_EOL;

        /// <summary>
        /// Unsigned, unlike the int fields around it, so it must stay uint to keep the native width
        /// and sign.
        /// </summary>
        public uint MouseClickTime;

        [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string MicrophoneBoostText;

        public int MicrophoneBoost;

        public int AutoSwitchSR;

        /// <summary>
        /// Same underlying type as CitrixConfigurationType, so a cast is lossless: 2u becomes
        /// TerminalClient, and a value such as 7u becomes an unnamed enum value without any error.
        /// </summary>
        public uint CitrixConfiguration;

        public int PlayMonkeyChatter;

        public int SoundDeviceBufferSize;

        public int FilterConfig;

        public int GraphicEqualizer;

        /// <summary>
        /// Last field of the native layout; any new field must match the native struct's position,
        /// not merely be added here.
        /// </summary>
        [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string ControlDeviceSpecificInfo;
    }

    /// <summary>
    /// Values 0 to 20 are contiguous and fixed; the native side sees only these numbers, so
    /// renaming is harmless but renumbering changes meaning.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute("8088cf1f-b503-4b8a-a946-4a85abd70e6e", "TalraLio.Interop2.CommandType")]
    public enum CommandType
    {
        BHCOMMAND_NONE = 0,
        BHCOMMAND_GOTOSTART = 1,
        BHCOMMAND_REWIND = 2,
        BHCOMMAND_STOP = 3,
        BHCOMMAND_RECORD = 4,
        BHCOMMAND_PLAY = 5,
        BHCOMMAND_FASTFORWARD = 6,
        BHCOMMAND_GOTOEND = 7,
        BHCOMMAND_PSTOGGLE = 8,
        BHCOMMAND_EOL = 9,
        BHCOMMAND_INSERT = 10,
        BHCOMMAND_ACTIVATE = 11,
        BHCOMMAND_DEACTIVATE = 12,
        BHCOMMAND_MARK_BEGINNING = 13,
        BHCOMMAND_MARK_END = 14,
        BHCOMMAND_DELETE = 15,
        BHCOMMAND_OVERWRITE = 16,
        BHCOMMAND_FLUSH_BUFFERS = 17,
        BHCOMMAND_CLOSE = 18,
        BHCOMMAND_JUMP_MARKBEGIN = 19,
        BHCOMMAND_JUMP_MARKEND = 20,
    }

    /// <summary>
    /// Base interface of IConfigurationController, so a controller must provide every slot below in
    /// this order.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("D9E1014A-261D-475E-9040-2425AF7B316D")]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(1)]
    [global::System.Runtime.InteropServices.ComImport()]
    public interface IBHConfiguration
    {
        /// <summary>
        /// The [In, Out] ref struct is copied into native memory before the call and copied back
        /// afterwards, including its BSTRs, so changes made by the callee show up in the caller's
        /// variable.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetConfiguration([global::System.Runtime.InteropServices.InAttribute(), global::System.Runtime.InteropServices.OutAttribute()] ref CONFIGURATION_DATA pConfiguration);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetConfiguration([global::System.Runtime.InteropServices.InAttribute(), global::System.Runtime.InteropServices.OutAttribute()] ref CONFIGURATION_DATA pConfiguration);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnConfigChanged(int NotifyMsg, int Value);

        /// <summary>
        /// The parent window goes in by reference as a _RemotableHandle, while Bounds is passed by
        /// value as a tagRECT.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CreateConfigDialog(ref _RemotableHandle hwndParent, tagRECT Bounds);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DestroyConfigDialog();

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ShowWindow(int nCmdShow);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UpdateData(int bSave);

        /// <summary>
        /// Returns two unsigned values through out parameters, so the caller needs no initial
        /// values.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetVersionInfo(out uint pVersion1, out uint pVersion2);

        /// <summary>
        /// Combines the in/out configuration copy with a device ID string sent as a BSTR.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetControlDeviceSpecificInfo([global::System.Runtime.InteropServices.InAttribute(), global::System.Runtime.InteropServices.OutAttribute()] ref CONFIGURATION_DATA pConfiguration, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string currentDeviceID);
    }

    [global::System.Runtime.InteropServices.GuidAttribute("08662354-C598-4067-8CB4-8DF905B1AD7B")]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(1)]
    [global::System.Runtime.InteropServices.ComImport()]
    public interface IBHErrors
    {

        /// <summary>
        /// Because the count is a ref parameter, the caller must initialize the variable before
        /// passing it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetMessageCount(ref int pCount);

        /// <summary>
        /// Every argument is ref, so the caller must pass initialized variables, and each BSTR
        /// argument can be replaced by the callee.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void PopHead([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string pDate, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string pFile, ref int pLine, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string pMessage, ref int pDisplayMsgBox);
    }

    /// <summary>
    /// Enum type of the VORState argument in OnStateChanged; 0 to 2 are the only defined values.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute("8088cf1f-b503-4b8a-a946-4a85abd70e6e", "TalraLio.Interop2.RecordingState")]
    public enum RecordingState
    {
        RECORDINGSTATE_NONE = 0,
        RECORDINGSTATE_VOR_STOPPED = 1,
        RECORDINGSTATE_RECORDING = 2,
    }

    /// <summary>
    /// Sequential with Pack = 4: a 4-byte fContext followed by the 4-byte union u, 8 bytes in
    /// total.
    /// </summary>
    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute("8088cf1f-b503-4b8a-a946-4a85abd70e6e", "TalraLio.Interop2._RemotableHandle")]
    public struct _RemotableHandle
    {
        public int fContext;
        public __MIDL_IWinTypes_0009 u;
    }

    /// <summary>
    /// Explicit layout places hInproc and hRemote both at offset 0, so they share the same 4 bytes
    /// and writing one overwrites the other.
    /// </summary>
    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Explicit, Pack = 4)]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute("8088cf1f-b503-4b8a-a946-4a85abd70e6e", "TalraLio.Interop2.__MIDL_IWinTypes_0009")]
    public struct __MIDL_IWinTypes_0009
    {

        [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
        public int hInproc;

        [global::System.Runtime.InteropServices.FieldOffsetAttribute(0)]
        public int hRemote;
    }

    /// <summary>
    /// Four int edges in left, top, right, bottom order, 16 bytes, matching the Win32 RECT layout.
    /// </summary>
    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute("8088cf1f-b503-4b8a-a946-4a85abd70e6e", "TalraLio.Interop2.tagRECT")]
    public struct tagRECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

}
