/*
 * Plain data holder for the portable device settings that PortableDeviceSettingsService reads from
 * and writes to the registry. It also carries the list of known devices, which that service only
 * reads.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Devices.Configuration.Model
{
    public class PortableDeviceConfiguration : IPortableDeviceConfiguration
    {
        public Guid SelectedDeviceId { get; set; }
        public bool AutoDelete { get; set; }
        public string Password { get; set; }
        public PortableDeviceImportType ImportType { get; set; }
        public string FolderWatchDirectory { get; set; }
        public bool FolderWatchSearchSubfolders { get; set; }
        public List<IPortableDevice> PortableDevices { get; set; }
    }
}
