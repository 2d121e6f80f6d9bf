/*
 * Flag bits choosing which audio controls a settings view shows, plus presets of those bits for
 * two kinds of user.
 */
using System;

namespace TalraLio.Devices.Configuration.Enum
{
    /// <summary>
    /// flags options
    /// </summary>
    [Flags]
    public enum SettingsOptions
    {
        ShowRecordingVol = 0x00000001,
        ShowPlaybackVol = 0x00000002,
        ShowVor = 0x00000004,
        ShowPlaybackSpeed = 0x00000008,
        ShowWindingSpeed = 0x00000010,
        ShowTone = 0x00000020,
        ShowNoisereduction = 0x00000040,
        AudioCalibration = 0x00000080,
        HideMainVolume = 0x00000100,
        /// <summary>
        /// Bits 0x40 through 0x200 are the only ones here that neither preset below includes, apart
        /// from ShowVor at 0x4.
        /// </summary>
        ReloadDevice = 0x00000200,
        // 017 AudioPreferencesViewModel names the option of each audio setting.
        RecordingVolume = ShowRecordingVol,
        PlaybackVolume = ShowPlaybackVol,
        PlaybackSpeed = ShowPlaybackSpeed,
        WindingSpeed = ShowWindingSpeed,
        Tone = ShowTone
    }

    /// <summary>
    /// Options per user
    /// </summary>
    [Flags]
    public enum UserOptions
    {
        /// <summary>
        /// The cast to int is needed because the bits come from SettingsOptions; this preset
        /// evaluates to 0x13B.
        /// </summary>
        SenderOptions = (int)(SettingsOptions.ShowRecordingVol | SettingsOptions.ShowPlaybackVol | SettingsOptions.ShowPlaybackSpeed | SettingsOptions.ShowWindingSpeed | SettingsOptions.ShowTone | SettingsOptions.HideMainVolume),
        /// <summary>
        /// Same as SenderOptions minus ShowRecordingVol, which gives 0x13A.
        /// </summary>
        DefaultOptions = (int)(SettingsOptions.ShowPlaybackVol | SettingsOptions.ShowPlaybackSpeed | SettingsOptions.ShowWindingSpeed | SettingsOptions.ShowTone | SettingsOptions.HideMainVolume)
    }
}
