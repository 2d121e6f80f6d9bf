/*
 * Device models used alongside DeviceModel. Device is internal and derives its kind flags from
 * Capabilities bits. ControlDevice pairs a driver ID with a settings string, and for the HID
 * driver GetModelID reads the selected model GUID from that XML in the same layout DeviceManager
 * writes and reads. PortableDevice holds a name and a driver ID.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace TalraLio.Client.Devices.Models
{
    internal class Device
    {
        /// <summary>
        /// The list starts empty, so callers can add to it without a null check.
        /// </summary>
        public Device()
        {
            ControlDevices = new List<ControlDevice>();
        }

        public string Name { get; set; }

        public Capabilities Capabilities { get; set; }

        public List<ControlDevice> ControlDevices { get; set; }

        public PortableDevice PortableDevice { get; set; }

        public bool Connected { get; set; }

        public bool IsRecordingDevice => (Capabilities & Capabilities.Recording) != 0;

        public bool IsPlaybackDevice => (Capabilities & Capabilities.Playback) != 0;

        /// <summary>
        /// True when either the recording bit or the playback bit is set.
        /// </summary>
        public bool IsAudioDevice => IsRecordingDevice || IsPlaybackDevice;

        public bool IsControlDevice => (Capabilities & Capabilities.Control) != 0;

        public bool IsSyncDevice => (Capabilities & Capabilities.DeviceSync) != 0;
    }

    public class ControlDevice
    {
        public string DisplayName { get; set; }

        public string ModelName { get; set; }

        public Guid DriverID { get; set; }

        public string Settings { get; set; }

        public bool IsDefault { get; set; }

        /// <summary>
        /// Returns null unless DriverID is the HID driver and Settings is non-empty. The XML must
        /// have a root with a "selected" child whose guid attribute holds a parseable GUID. A
        /// missing element, a missing attribute or unparseable text gives null, while malformed XML
        /// throws from XElement.Load. The method is virtual, so a subclass can supply the ID
        /// another way.
        /// </summary>
        public virtual Guid? GetModelID()
        {
            if (DriverID != DeviceManager.HIDControlDeviceID || string.IsNullOrEmpty(Settings))
            {
                return null;
            }

            using (var reader = new System.IO.StringReader(Settings))
            {
                var settingsNode = XElement.Load(reader);
                var selectedNode = settingsNode.Element("selected");

                if (selectedNode != null)
                {
                    var guid = (string)selectedNode.Attribute("guid");

                    if (guid != null && Guid.TryParse(guid, out Guid selectedDeviceGuid))
                    {
                        return selectedDeviceGuid;
                    }
                }
            }
            return null;
        }
    }

    public class PortableDevice
    {
        public string Name { get; set; }

        public Guid DriverID { get; set; }
    }
}
