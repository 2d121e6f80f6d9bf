/*
 * Declares an enum of recorder commands and the configuration data structure exchanged with the
 * unmanaged recorder library. CONFIGURATION_DATA is laid out sequentially with 4-byte packing and
 * its strings are marshalled as BSTRs, so the order, types and number of its fields must match the
 * native definition exactly. Reordering, removing or inserting fields would shift every later
 * offset and corrupt the data passed through GetConfiguration and SetConfiguration.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TalraLio.Interop2
{
    /// <summary>
    /// The first argument is the type library identifier and the second the fully qualified type
    /// name, used for type equivalence with the same type embedded elsewhere.
    /// </summary>
    [TypeIdentifier("8088cf1f-b503-4b8a-a946-4a85abd70e6e", "TalraLio.Interop2.CommandType")]
    public enum CommandType
    {
        /// <summary>
        /// Values cross COM as plain integers, so existing members must keep their numbers.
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
        BHCOMMAND_INSERT = 10, // 0x0000000A
        BHCOMMAND_ACTIVATE = 11, // 0x0000000B
        BHCOMMAND_DEACTIVATE = 12, // 0x0000000C
        BHCOMMAND_MARK_BEGINNING = 13, // 0x0000000D
        BHCOMMAND_MARK_END = 14, // 0x0000000E
        BHCOMMAND_DELETE = 15, // 0x0000000F
        BHCOMMAND_OVERWRITE = 16, // 0x00000010
        BHCOMMAND_FLUSH_BUFFERS = 17, // 0x00000011
        BHCOMMAND_CLOSE = 18, // 0x00000012
        BHCOMMAND_JUMP_MARKBEGIN = 19, // 0x00000013
        BHCOMMAND_JUMP_MARKEND = 20, // 0x00000014
    }

    /// <summary>
    /// Pack = 4 aligns every field to at most four bytes, which also fixes the offsets of the BSTR
    /// pointers on 64-bit builds.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [TypeIdentifier("8088cf1f-b503-4b8a-a946-4a85abd70e6e", "TalraLio.Interop2.CONFIGURATION_DATA")]
    public struct CONFIGURATION_DATA
    {
        public int AutoBackspace;
        public int PlaybackDevice;
        /// <summary>
        /// Each adjustable setting is followed by its own min and max fields, for example
        /// PlaybackVolume with PlaybackRangeMin and PlaybackRangeMax.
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
        [MarshalAs(UnmanagedType.BStr)]
        public string RecordingDeviceNames;
        [MarshalAs(UnmanagedType.BStr)]
        public string PlaybackDeviceNames;
        [MarshalAs(UnmanagedType.BStr)]
        public string RecordingFormats;
        [MarshalAs(UnmanagedType.BStr)]
        public string AudioFormats;
        [MarshalAs(UnmanagedType.BStr)]
        public string SelectedQuality;
        [MarshalAs(UnmanagedType.BStr)]
        public string ControlDevices;
        [MarshalAs(UnmanagedType.BStr)]
        public string ControlComponents;
        [MarshalAs(UnmanagedType.BStr)]
        public string SelectedDevice;
        [MarshalAs(UnmanagedType.BStr)]
        public string SerialPort;
        [MarshalAs(UnmanagedType.BStr)]
        public string RecordingDeviceName;
        [MarshalAs(UnmanagedType.BStr)]
        public string PlaybackDeviceName;
        public int SelectAudioDeviceByName;
        public int FP_LButton;
        public int FP_RButton;
        public int FP_TButton;
        public int SM_EOL;
        /// <summary>
        /// MouseClickTime and CitrixConfiguration are the only unsigned numeric fields; their uint
        /// type must be kept for the native layout.
        /// </summary>
        public uint MouseClickTime;
        [MarshalAs(UnmanagedType.BStr)]
        public string MicrophoneBoostText;
        public int MicrophoneBoost;
        public int AutoSwitchSR;
        public uint CitrixConfiguration;
        public int PlayMonkeyChatter;
        public int SoundDeviceBufferSize;
        public int FilterConfig;
        public int GraphicEqualizer;
        [MarshalAs(UnmanagedType.BStr)]
        public string ControlDeviceSpecificInfo;
    }
}
