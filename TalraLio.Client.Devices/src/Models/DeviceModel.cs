/*
 * Flat view of one device, built by DeviceManager.GetDeviceModels and published in device events.
 * Capabilities give the kind of device and AudioType the audio directions present. The recording
 * and playback flags need both the Audio capability and the matching AudioType bit; for example,
 * AudioType Recording without the Audio capability gives IsRecordingDevice false.
 */
using System;
using System.Collections.Generic;
using TalraLio.Devices.Configuration;
using TalraLio.Devices.Detection;
using DeviceCapabilities = TalraLio.Devices.Detection.Capabilities;

namespace TalraLio.Client.Devices.Models
{
    public class DeviceModel
    {
        public DeviceModel()
        {
            // Starts empty. GetDeviceModels may replace the list when it collapses control devices
            // that share a name.
            ControlDevices = new List<ControlDevice>();
        }

        /// <summary>
        /// Either the audio endpoint Id or, for a model without an endpoint, the friendly name.
        /// DeviceManager uses it as the cache key.
        /// </summary>
        public string Id { get; set; }

        public string DisplayName { get; set; }

        public string FriendlyName { get; set; }

        public string DeviceName { get; set; }
        
        public string PortableDeviceName { get; set; }

        public bool IsSupported { get; set; }

        public DeviceCapabilities Capabilities { get; set; }

        public AudioDeviceType AudioType { get; set; }

        public Guid ControlDriver { get; set; }

        public Guid SyncDriver { get; set; }

        public string ProductId { get; set; }

        public string VendorId { get; set; }

        public bool Connected { get; set; }

        public List<ControlDevice> ControlDevices { get; set; }

        public bool IsAudioDevice => (Capabilities & DeviceCapabilities.Audio) != 0;

        public bool IsControlDevice => (Capabilities & DeviceCapabilities.Control) != 0;

        public bool IsSyncDevice => (Capabilities & DeviceCapabilities.DeviceSync) != 0;

        public bool IsRecordingDevice => IsAudioDevice && (AudioType & AudioDeviceType.Recording) != 0;

        public bool IsPlaybackDevice => IsAudioDevice && (AudioType & AudioDeviceType.Playback) != 0;

    }
}
