/*
 * Mutable model of audio and control device settings: the selected recording, playback and control
 * devices with the lists to choose from, and volume, speed and tone values, each paired with
 * bounds. The settings service and repository retrieve and store it as a whole.
 */
using System.Collections.Generic;
using TalraLio.Interop2;
using System;

namespace TalraLio.Devices.Configuration.Model
{
    public interface IDeviceConfiguration
    {
        int AutoBackspace { get; set; }
        string SelectedRecordingDevice { get; set; }
        string SelectedPlaybackDevice { get; set; }
        string SelectedControlDevice { get; set; }
        IList<string> RecordingDevices { get; }
        IList<string> PlaybackDevices { get; }
        
        int RecordingVolume { get; set; }
        int RecordingVolumeMax { get; }
        int RecordingVolumeMin { get; }
        int PlaybackVolume { get; set; }
        int PlaybackVolumeMax { get; }
        int PlaybackVolumeMin { get; }
        int PlaybackSpeed { get; set; }
        int PlaybackSpeedMax { get; }
        int PlaybackSpeedMin { get; }
        int WindingSpeed { get; set; }
        int WindingSpeedMax { get; }
        int WindingSpeedMin { get; }
        int Options { get; set; }
        int Tone { get; set; }
        /// <summary>
        /// Unlike the other bounds, the tone limits are settable, so code holding this model can
        /// change the allowed range.
        /// </summary>
        int ToneMin { get; set; }
        int ToneMax { get; set; }
        IDictionary<string, object> ControlDeviceSettings { get; set; }
        List<KeyValuePair<Guid, string>> ControlDevices { get; set; }
    }
}
