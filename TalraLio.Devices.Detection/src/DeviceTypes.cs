using System;
using TalraLio.Devices.Detection.Interfaces;

namespace TalraLio.Devices.Detection
{
    /// <summary>
    /// What a detected device can do; bits, so one device combines several (the client's DeviceManager ORs and masks them).
    /// </summary>
    [Flags]
    public enum Capabilities
    {
        None = 0,
        Audio = 1,
        Control = 2,
        DeviceSync = 4
    }

    /// <summary>
    /// Direction of an audio endpoint; one endpoint listed for both is ORed into one model.
    /// </summary>
    [Flags]
    public enum AudioDeviceType
    {
        None = 0,
        Recording = 1,
        Playback = 2
    }

    /// <summary>
    /// An audio endpoint found by detection. A friendly name starting with DisconnectionID reports the
    /// endpoint's removal (the client strips the prefix and marks the model disconnected).
    /// </summary>
    public class AudioDevice : IAudioDevice
    {
        public const string DisconnectionID = "DISCONNECTED:";

        public string Id { get; set; }

        public AudioDeviceType Type { get; set; }

        public string FriendlyName { get; set; }

        public string DeviceName { get; set; }
    }
}
