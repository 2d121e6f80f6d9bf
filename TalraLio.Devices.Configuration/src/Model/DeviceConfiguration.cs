using System;
using System.Collections.Generic;

namespace TalraLio.Devices.Configuration.Model
{
    /// <summary>
    /// Plain settings model; the Min and Max ranges can be set only inside this assembly.
    /// </summary>
    internal abstract class DeviceConfiguration : IDeviceConfiguration
    {
        /// <summary>
        /// Gets the auto backspace value of the configuration
        /// </summary>
        public int AutoBackspace { get; set; }

        /// <summary>
        /// Gets the selected recording device
        /// </summary>
        public string SelectedRecordingDevice { get; set; }

        /// <summary>
        /// Gets the selected playback device
        /// </summary>
        public string SelectedPlaybackDevice { get; set; }

        /// <summary>
        /// Gets the selected control device
        /// </summary>
        public string SelectedControlDevice { get; set; }

        /// <summary>
        /// Gets the control device settings
        /// </summary>
        public IDictionary<string, object> ControlDeviceSettings { get; set; }

        /// <summary>
        /// Gets a list of the control device assembly Guids and names.
        /// </summary>
        public List<KeyValuePair<Guid, string>> ControlDevices { get; set; }
        
        /// <summary>
        /// Gets a list of the recording devices
        /// </summary>
        public IList<string> RecordingDevices { get; set; }

        /// <summary>
        /// Gets a list of the playback devices
        /// </summary>
        public IList<string> PlaybackDevices { get; set; }

        /// <summary>
        /// Gets the recording volume value
        /// </summary>
        public int RecordingVolume { get; set; }

        /// <summary>
        /// Gets the recording volume max value
        /// </summary>
        public int RecordingVolumeMax { get; internal set; }

        /// <summary>
        /// Gets the recording volume min value
        /// </summary>
        public int RecordingVolumeMin { get; internal set; }

        /// <summary>
        /// Gets the playback volume value
        /// </summary>
        public int PlaybackVolume { get; set; }

        /// <summary>
        /// Gets the playback volume max value
        /// </summary>
        public int PlaybackVolumeMax { get; internal set; }

        /// <summary>
        /// Gets the playback volume min value
        /// </summary>
        public int PlaybackVolumeMin { get; internal set; }

        /// <summary>
        /// Gets the winding speed value
        /// </summary>
        public int WindingSpeed { get; set; }

        /// <summary>
        /// Gets the winding speed max value
        /// </summary>
        public int WindingSpeedMax { get; internal set; }

        /// <summary>
        /// Gets the winding speed min value
        /// </summary>
        public int WindingSpeedMin { get; internal set; }

        /// <summary>
        /// Gets the playback speed value
        /// </summary>
        public int PlaybackSpeed { get; set; }

        /// <summary>
        /// Gets the playback speed max value
        /// </summary>
        public int PlaybackSpeedMax { get; internal set; }

        /// <summary>
        /// Gets the playback speed min value
        /// </summary>
        public int PlaybackSpeedMin { get; internal set; }

        /// <summary>
        /// Gets the options value
        /// </summary>
        public int Options { get; set; }

        /// <summary>
        /// Gets the tone value
        /// </summary>
        public int Tone { get; set; }

        /// <summary>
        /// Gets the tone min value
        /// </summary>
        public int ToneMin { get; set; }

        /// <summary>
        /// Gets the tone max value
        /// </summary>
        public int ToneMax { get; set; }
    }
}
