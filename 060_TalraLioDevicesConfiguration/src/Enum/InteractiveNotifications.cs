using System;

namespace TalraLio.Devices.Configuration.Enum
{
    /// <summary>
    /// flags options
    /// </summary>
    [Flags]
    public enum InteractiveNotifications
    {
        /// <summary>
        /// Zero means no flags; the values are bit masks and can be combined.
        /// </summary>
        NoChange = 0,
        RecordingVolumeChanged = 0x0001,
        PlaybackVolumeChanged  = 0x0002,
        WindingSpeedChanged = 0x0004,
        PlaybackSpeedChanged = 0x0008,
        DeviceChanged = 0x0400,
        ToneChanged = 0x80000,
        /// <summary>
        /// Union of every single change flag; test with a bitwise AND rather than equality.
        /// </summary>
        Any = RecordingVolumeChanged | PlaybackVolumeChanged | WindingSpeedChanged | PlaybackSpeedChanged | DeviceChanged | ToneChanged
    }
}
