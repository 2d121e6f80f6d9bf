/*
 * Declares the integer-valued enumerations used by the TalraLio.Interop2.SoltaRel interop types
 * for audio formats, buttons, device events and state, file operations and LEDs. Each enum carries
 * the same TypeIdentifier scope GUID plus its own full name, so the runtime can treat it as
 * equivalent to a matching definition embedded in another assembly. No enum has the Flags
 * attribute, so wherever a member equals a combination of others, that is explicit arithmetic on
 * the listed values.
 */
namespace TalraLio.Interop2.SoltaRel
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// TypeIdentifier marks the enum for type equivalence with other definitions that have the same
    /// GUID and name. Each member's integer crosses the interop boundary as is, so renumbering a
    /// member changes the value the other side receives.
    /// </summary>
    [TypeIdentifier("76393ac7-7726-4d8a-afbf-a1fdc1511ff1", "TalraLio.Interop2.SoltaRel.oaAudioQuality")]
    public enum oaAudioQuality
    {
        /// <summary>
        /// The DSS pairs differ by one: each _SCVA member is its base value plus one (LP 2/3, SP
        /// 4/5, QP 8/9).
        /// </summary>
        OA_AUDIO_QUALITY_DSS_LP = 2,
        OA_AUDIO_QUALITY_DSS_LP_SCVA = 3,
        OA_AUDIO_QUALITY_DSS_QP = 8,
        OA_AUDIO_QUALITY_DSS_QP_SCVA = 9,
        OA_AUDIO_QUALITY_DSS_SP = 4,
        OA_AUDIO_QUALITY_DSS_SP_SCVA = 5,
        /// <summary>
        /// The declaration order is not numeric. The WMA variants occupy 0x10 to 0x17 and the PCM
        /// variants 0x20 to 0x22, while the general WMA, PCM and MP3 values are 0x40, 80 (0x50) and
        /// 0x60.
        /// </summary>
        OA_AUDIO_QUALITY_MP3 = 0x60,
        OA_AUDIO_QUALITY_PCM = 80,
        OA_AUDIO_QUALITY_PCM_HQ = 0x22,
        OA_AUDIO_QUALITY_PCM_LP = 0x20,
        OA_AUDIO_QUALITY_PCM_SP = 0x21,
        OA_AUDIO_QUALITY_UNKNOWN = 0,
        OA_AUDIO_QUALITY_WMA = 0x40,
        OA_AUDIO_QUALITY_WMA_HQ = 0x12,
        OA_AUDIO_QUALITY_WMA_LP = 0x10,
        OA_AUDIO_QUALITY_WMA_SHQ = 0x16,
        OA_AUDIO_QUALITY_WMA_SLP = 20,
        OA_AUDIO_QUALITY_WMA_SP = 0x11,
        OA_AUDIO_QUALITY_WMA_SSP = 0x15,
        OA_AUDIO_QUALITY_WMA_SXQ = 0x17,
        OA_AUDIO_QUALITY_WMA_XQ = 0x13
    }

    [TypeIdentifier("76393ac7-7726-4d8a-afbf-a1fdc1511ff1", "TalraLio.Interop2.SoltaRel.oaButtonEvent")]
    public enum oaButtonEvent
    {
        /// <summary>
        /// NONE is 0, so a default-initialised value reads as no event.
        /// </summary>
        OA_EVENT_BUTTON_NONE = 0,
        OA_EVENT_BUTTON_PUSH = 1,
        OA_EVENT_BUTTON_RELEASE = 2
    }

    [TypeIdentifier("76393ac7-7726-4d8a-afbf-a1fdc1511ff1", "TalraLio.Interop2.SoltaRel.oaButtonID")]
    public enum oaButtonID
    {
        OA_BUTTONID_ERASE = 6,
        OA_BUTTONID_FF = 4,
        OA_BUTTONID_FOLDER = 9,
        OA_BUTTONID_FS_FF = 0x13,
        OA_BUTTONID_FS_LISTEN = 0x12,
        OA_BUTTONID_FS_REW = 0x11,
        OA_BUTTONID_FS_TOP = 0x1a,
        OA_BUTTONID_FUNC_A = 15,
        OA_BUTTONID_FUNC_B = 0x10,
        OA_BUTTONID_FUNC_C = 20,
        OA_BUTTONID_FUNC_D = 0x17,
        OA_BUTTONID_FUNC_E = 0x18,
        OA_BUTTONID_FUNC_F = 0x1b,
        OA_BUTTONID_FUNC_G = 0x1c,
        OA_BUTTONID_FUNC_H = 0x1d,
        OA_BUTTONID_INDEX = 7,
        OA_BUTTONID_INSERT = 0x19,
        OA_BUTTONID_MENU = 8,
        OA_BUTTONID_MOUSE_C = 30,
        OA_BUTTONID_MOUSE_L = 0x15,
        OA_BUTTONID_MOUSE_R = 0x16,
        OA_BUTTONID_NEW = 11,
        OA_BUTTONID_PLAY = 2,
        OA_BUTTONID_REC = 5,
        OA_BUTTONID_REV = 12,
        OA_BUTTONID_REW = 3,
        OA_BUTTONID_STOP = 1,
        OA_BUTTONID_VOLUMEDOWN = 13,
        OA_BUTTONID_VOLUMEUP = 14,
        OA_BUTTONID_DISPLAY = 10
    }

    [TypeIdentifier("76393ac7-7726-4d8a-afbf-a1fdc1511ff1", "TalraLio.Interop2.SoltaRel.oaButtonType")]
    public enum oaButtonType
    {
        OA_BUTTONTYPE_PUSH = 0,
        OA_BUTTONTYPE_SLIDE = 1
    }

    [TypeIdentifier("76393ac7-7726-4d8a-afbf-a1fdc1511ff1", "TalraLio.Interop2.SoltaRel.oaDeviceEvent")]
    public enum oaDeviceEvent
    {
        OA_EVENT_DEVICE_CONNECT = 1,
        OA_EVENT_DEVICE_DISCONNECT = 2,
        OA_EVENT_DEVICE_SETTING_CHANGED = 0x10
    }

    [TypeIdentifier("76393ac7-7726-4d8a-afbf-a1fdc1511ff1", "TalraLio.Interop2.SoltaRel.oaDeviceFolder")]
    public enum oaDeviceFolder
    {
        OA_DEVICE_FOLDER_A = 1,
        OA_DEVICE_FOLDER_B = 2,
        OA_DEVICE_FOLDER_C = 3,
        OA_DEVICE_FOLDER_D = 4,
        OA_DEVICE_FOLDER_E = 5,
        OA_DEVICE_FOLDER_F = 6,
        OA_DEVICE_FOLDER_G = 7
    }

    [TypeIdentifier("76393ac7-7726-4d8a-afbf-a1fdc1511ff1", "TalraLio.Interop2.SoltaRel.oaDeviceState")]
    public enum oaDeviceState
    {
        OA_DEVICESTATE_CONNECT_LOCAL = 1,
        OA_DEVICESTATE_CONNECT_REMOTE = 2,
        /// <summary>
        /// DISCONNECT is 0, so it is the default, and VIRTUAL at 0x10 shares no bits with the two
        /// connect values.
        /// </summary>
        OA_DEVICESTATE_DISCONNECT = 0,
        OA_DEVICESTATE_VIRTUAL = 0x10
    }

    [TypeIdentifier("76393ac7-7726-4d8a-afbf-a1fdc1511ff1", "TalraLio.Interop2.SoltaRel.oaDeviceType")]
    public enum oaDeviceType
    {
        /// <summary>
        /// ALL is 7, which is DVR | RM | FS (1 | 2 | 4). ALL_EX is 0x37, which is ALL | GENERAL |
        /// MEDIA (7 | 0x10 | 0x20).
        /// </summary>
        OA_DEVICE_ALL = 7,
        OA_DEVICE_ALL_EX = 0x37,
        OA_DEVICE_DVR = 1,
        OA_DEVICE_FS = 4,
        OA_DEVICE_GENERAL = 0x10,
        OA_DEVICE_RM = 2,
        OA_DEVICE_MEDIA = 0x20
    }

    [TypeIdentifier("76393ac7-7726-4d8a-afbf-a1fdc1511ff1", "TalraLio.Interop2.SoltaRel.oaDssPriorityStatus")]
    public enum oaDssPriorityStatus
    {
        /// <summary>
        /// HIGH (0x100) shares no bits with NORMAL (1). UNKNOWN is 0 and is the default.
        /// </summary>
        OA_DSS_PRIORITYSTATUS_HIGH = 0x100,
        OA_DSS_PRIORITYSTATUS_NORMAL = 1,
        OA_DSS_PRIORITYSTATUS_UNKNOWN = 0
    }

    [TypeIdentifier("76393ac7-7726-4d8a-afbf-a1fdc1511ff1", "TalraLio.Interop2.SoltaRel.oaFunctionID")]
    public enum oaFunctionID
    {
        OA_FUNCTIONID_BARCODE = 0x2d,
        OA_FUNCTIONID_DISABLE = 0,
        OA_FUNCTIONID_DISPLAY = 3,
        OA_FUNCTIONID_FF = 11,
        OA_FUNCTIONID_FOLDER = 1,
        OA_FUNCTIONID_FS_FF = 0x22,
        OA_FUNCTIONID_FS_LISTEN = 0x21,
        OA_FUNCTIONID_FS_REW = 0x20,
        OA_FUNCTIONID_FS_TOP = 70,
        /// <summary>
        /// FUNC_A through FUNC_H are consecutive from 0x33 to 0x3A, directly after APPLICATION at
        /// 50 (0x32).
        /// </summary>
        OA_FUNCTIONID_FUNC_A = 0x33,
        OA_FUNCTIONID_FUNC_B = 0x34,
        OA_FUNCTIONID_FUNC_C = 0x35,
        OA_FUNCTIONID_FUNC_D = 0x36,
        OA_FUNCTIONID_FUNC_E = 0x37,
        OA_FUNCTIONID_FUNC_F = 0x38,
        OA_FUNCTIONID_FUNC_G = 0x39,
        OA_FUNCTIONID_FUNC_H = 0x3a,
        OA_FUNCTIONID_INDEX = 2,
        OA_FUNCTIONID_INSERT = 8,
        OA_FUNCTIONID_MICSENSE = 6,
        OA_FUNCTIONID_MOUSE_L = 40,
        OA_FUNCTIONID_MOUSE_R = 0x29,
        OA_FUNCTIONID_MOUSE_WHEEL = 0x2a,
        OA_FUNCTIONID_MUTE = 0x12,
        OA_FUNCTIONID_NEW = 14,
        OA_FUNCTIONID_PLAY = 10,
        OA_FUNCTIONID_PRIORITY = 4,
        OA_FUNCTIONID_REC = 12,
        OA_FUNCTIONID_RECORDINGMODE = 5,
        OA_FUNCTIONID_REV = 9,
        OA_FUNCTIONID_REW = 15,
        OA_FUNCTIONID_SCROLLDOWN = 0x2b,
        OA_FUNCTIONID_SCROLLUP = 0x2c,
        OA_FUNCTIONID_STOP = 13,
        OA_FUNCTIONID_VCVA = 7,
        OA_FUNCTIONID_VOLUMEDOWN = 0x10,
        OA_FUNCTIONID_VOLUMEUP = 0x11,
        OA_FUNCTIONID_APPLICATION = 50
    }

    [TypeIdentifier("76393ac7-7726-4d8a-afbf-a1fdc1511ff1", "TalraLio.Interop2.SoltaRel.oaLEDControlMode")]
    public enum oaLEDControlMode
    {
        OA_LEDCONTROL_COMMAND = 1,
        /// <summary>
        /// DEVICE is 0, so the default mode is DEVICE rather than COMMAND.
        /// </summary>
        OA_LEDCONTROL_DEVICE = 0
    }

    [TypeIdentifier("76393ac7-7726-4d8a-afbf-a1fdc1511ff1", "TalraLio.Interop2.SoltaRel.oaMediaType")]
    public enum oaMediaType
    {
        OA_MEDIATYPE_BUILTIN = 1,
        /// <summary>
        /// CURRENTACTIVE is 0 and is the default when no media is chosen.
        /// </summary>
        OA_MEDIATYPE_CURRENTACTIVE = 0,
        OA_MEDIATYPE_REMOVABLE = 2
    }

    [TypeIdentifier("76393ac7-7726-4d8a-afbf-a1fdc1511ff1", "TalraLio.Interop2.SoltaRel.oaOperationCode")]
    public enum oaOperationCode
    {
        OA_OPERATION_CONVERT = 1,
        OA_OPERATION_CONVERTANDSEPARATEVERBALCOMMENT = 2,
        OA_OPERATION_COPY = 3,
        OA_OPERATION_DELETE = 6,
        /// <summary>
        /// DELETELOCKEDFILE at 0x100 lies outside the 1 to 7 range the other operations use.
        /// </summary>
        OA_OPERATION_DELETELOCKEDFILE = 0x100,
        OA_OPERATION_DOWNLOAD = 7,
        OA_OPERATION_MOVE = 4,
        OA_OPERATION_RENAME = 5
    }

    [TypeIdentifier("76393ac7-7726-4d8a-afbf-a1fdc1511ff1", "TalraLio.Interop2.SoltaRel.oaPcmFormat")]
    public enum oaPcmFormat
    {
        /// <summary>
        /// The numeric codes run from 8kHz (1) upward by sample rate to 22kHz (4), although they
        /// are not declared in that order. DEFAULT is 0.
        /// </summary>
        OA_PCM_FORMAT_11kHz_16bit_MONO = 2,
        OA_PCM_FORMAT_16kHz_16bit_MONO = 3,
        OA_PCM_FORMAT_22kHz_16bit_MONO = 4,
        OA_PCM_FORMAT_8kHz_16bit_MONO = 1,
        OA_PCM_FORMAT_DEFAULT = 0
    }

    [TypeIdentifier("76393ac7-7726-4d8a-afbf-a1fdc1511ff1", "TalraLio.Interop2.SoltaRel.oaProcessingMode")]
    public enum oaProcessingMode
    {
        /// <summary>
        /// SYNC is 0 and is the default. BATCH at 0x10 shares no bits with ASYNC (1).
        /// </summary>
        OA_FILECONTROL_PROCESSING_MODE_ASYNC = 1,
        OA_FILECONTROL_PROCESSING_MODE_BATCH = 0x10,
        OA_FILECONTROL_PROCESSING_MODE_SYNC = 0
    }

    [TypeIdentifier("76393ac7-7726-4d8a-afbf-a1fdc1511ff1", "TalraLio.Interop2.SoltaRel.oaRmLEDColor")]
    public enum oaRmLEDColor
    {
        /// <summary>
        /// REC colours are 0 to 2, INSERT colours 3 to 5 and INDEX 6. REC_RED is 0 and is the
        /// default.
        /// </summary>
        OA_RMLEDCOLOR_INDEX_BLUE = 6,
        OA_RMLEDCOLOR_INSERT_BLUE = 5,
        OA_RMLEDCOLOR_INSERT_GREEN = 3,
        OA_RMLEDCOLOR_INSERT_RED = 4,
        OA_RMLEDCOLOR_REC_BLUE = 2,
        OA_RMLEDCOLOR_REC_GREEN = 1,
        OA_RMLEDCOLOR_REC_RED = 0
    }

    [TypeIdentifier("76393ac7-7726-4d8a-afbf-a1fdc1511ff1", "TalraLio.Interop2.SoltaRel.oaRmLEDMode")]
    public enum oaRmLEDMode
    {
        /// <summary>
        /// OFF is 0 and ON is 3, with the two blink rates between them.
        /// </summary>
        OA_RM_LEDMODE_BLINK_QUICKLY = 2,
        OA_RM_LEDMODE_BLINK_SLOWLY = 1,
        OA_RM_LEDMODE_OFF = 0,
        OA_RM_LEDMODE_ON = 3
    }
}
