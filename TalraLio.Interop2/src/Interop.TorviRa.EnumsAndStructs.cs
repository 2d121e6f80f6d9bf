/*
 * Declares the value types that managed code and a COM component pass between them. There are
 * three int-backed enums: one for recording state, one for transport and editing command codes,
 * and one for a progress message id. There are also two structs whose sequential, 4-byte-packed
 * layout must match the native definitions field for field. Each enum member has an explicit
 * integer, so the number, not the name, is what crosses the boundary. The large options struct is
 * copied by the marshaller, which converts its string fields to and from BSTRs.
 */
namespace TalraLio.Interop2
{
   #pragma warning disable 108

    // Possible states of the recording engine
    public enum __MIDL___MIDL_itf_TorviRa_0000_0006_0002 : int
    {
        /// <summary>
        /// Explicit values tie each state to the integer the native side reports, so renumbering a
        /// member changes how incoming states are read.
        /// </summary>
        RECORDINGSTATE_NONE = 0,
        RECORDINGSTATE_VOR_STOPPED = 1,
        RECORDINGSTATE_RECORDING = 2,
    }


    // ProcessCommand requests
    public enum __MIDL___MIDL_itf_TorviRa_0000_0006_0003 : int
    {
        /// <summary>
        /// Command codes run contiguously from 0 to 20, and a new entry needs a number not already
        /// used here.
        /// </summary>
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


    // BHMESSAGEID defines all possible progress reports
    public enum __MIDL___MIDL_itf_TorviRa_0000_0006_0004 : int
    {
        /// <summary>
        /// Only one progress id is declared, and it is not part of a 0-based sequence like the
        /// other enums, so it is matched by its exact value.
        /// </summary>
        BHM_IMPORT_PROGRESS = 5032,
    }


    /// <summary>
    /// Four 4-byte ints give a 16-byte block in left, top, right, bottom order, and declaration
    /// order is the layout, so swapping fields swaps which native value lands in each.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=4)]
    public struct tagRECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    /// <summary>
    /// Fields are laid out in declaration order at up to 4-byte alignment, so adding, removing or
    /// reordering one shifts the offset of every field after it.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack=4)]
    public struct __MIDL___MIDL_itf_TorviRa_0000_0006_0001
    {
        // ApplicationOptions
        public int AutoBackspace;

        // Audio Capabilities
        public int PlaybackDevice;
        /// <summary>
        /// Each int is 4 bytes, so with Pack=4 this run of fields lies back to back with no
        /// padding.
        /// </summary>
        public int PlaybackVolume;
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
        /// BStr marshalling stores a pointer to a native BSTR in the struct rather than the
        /// characters, and a null string marshals as a null pointer.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string RecordingDeviceNames;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string PlaybackDeviceNames;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string RecordingFormats;

        // SaveInformation as BSTRs
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string AudioFormats;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string SelectedQuality;

        // Control Device Capabilities
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string ControlDevices;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string ControlComponents;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string SelectedDevice;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string SerialPort;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string RecordingDeviceName;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string PlaybackDeviceName;

        // More audio capabilities
        public int SelectAudioDeviceByName;

        // More foot pedal stuff
        public int FP_LButton;
        public int FP_RButton;
        public int FP_TButton;
        public int SM_EOL;
        /// <summary>
        /// Unsigned 32-bit on both sides; declaring it as int would make values above int.MaxValue
        /// read as negative.
        /// </summary>
        public uint MouseClickTime;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string MicrophoneBoostText;
        public int MicrophoneBoost;

        public int AutoSwitchSR;

        public uint CitrixConfiguration;
        public int PlayMonkeyChatter;

        /// <summary>
        /// The remaining fields follow the same layout rules: ints as 4-byte values and the closing
        /// string as a BSTR pointer.
        /// </summary>
        public int SoundDeviceBufferSize;

        // Filter Config
        public int FilterConfig;

        // Graphic Equalizer
        public int GraphicEqualizer;

        // Device specific configuration items for selected device
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string ControlDeviceSpecificInfo;
    }
    #pragma warning restore 108
}
