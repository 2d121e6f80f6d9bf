/*
 * Plain data holder for one portable device: its GUID, display name and encryption-support flag.
 */
using System;

namespace TalraLio.Devices.Configuration.Model
{
    public class PortableDevice : IPortableDevice
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool SupportsEncryption { get; set; }
    }
}
