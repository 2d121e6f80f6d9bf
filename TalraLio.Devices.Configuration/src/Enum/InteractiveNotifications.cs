/*
 * Flag bits that mark which audio or device setting changed, so several changes can be combined in
 * one value and tested with bitwise AND. Many members are aliases that share a bit with another
 * member.
 */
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
        /// Zero sets no bit, so HasFlag(NoChange) is true for every value.
        /// </summary>
        NoChange = 0,
        RecordingVolumeChanged = 0x0001,
        PlaybackVolumeChanged  = 0x0002,
        WindingSpeedChanged = 0x0004,
        PlaybackSpeedChanged = 0x0008,
        DeviceChanged = 0x0400,
        ToneChanged = 0x80000,
        /// <summary>
        /// Combines the six change bits into 0x8040F; the three Setting bits below are not part of
        /// it.
        /// </summary>
        Any = RecordingVolumeChanged | PlaybackVolumeChanged | WindingSpeedChanged | PlaybackSpeedChanged | DeviceChanged | ToneChanged,
        // Names the audio client (037 RecordingBase, AudioSettingsViewModelBase; 017 AudioPreferencesViewModel) reads.
        INTERACTIVE_RECORD_VOLUME_CHANGED = RecordingVolumeChanged,
        INTERACTIVE_PLAY_VOLUME_CHANGED = PlaybackVolumeChanged,
        INTERACTIVE_WIND_SPEED_CHANGED = WindingSpeedChanged,
        INTERACTIVE_PLAY_SPEED_CHANGED = PlaybackSpeedChanged,
        RecordingVolume = RecordingVolumeChanged,
        PlaybackVolume = PlaybackVolumeChanged,
        WindingSpeed = WindingSpeedChanged,
        PlaybackSpeed = PlaybackSpeedChanged,
        Tone = ToneChanged,
        ControlDevice = DeviceChanged,
        SettingDSS = 0x0010,
        SettingABS = 0x0020,
        SettingSpeechThresholds = 0x0040
    }
}
