/*
 * Settings for portable devices: the selected device by Guid, the list of known devices with their
 * encryption support, import handling, a password, and a watched folder with optional subfolder
 * search.
 */
using System.Collections.Generic;
using TalraLio.Interop2;
using TalraLio.Devices.Configuration.Enum;
using TalraLio.Devices.Configuration.Model;
using System;

namespace TalraLio.Devices.Configuration.Model
{
    public interface IPortableDevice
    {
        Guid Id { get; set; }
        string Name { get; set; }
        bool SupportsEncryption { get; set; }
    }

    /// <summary>
    /// Where imported items go: drafts, the default destination, or a prompt.
    /// </summary>
    public enum PortableDeviceImportType
    {
        Drafts,
        DefaultDestination,
        Prompt
    }

    public interface IPortableDeviceConfiguration
    {
        Guid SelectedDeviceId { get; set; }
        bool AutoDelete { get; set; }
        string Password { get; set; }
        PortableDeviceImportType ImportType { get; set; }
        string FolderWatchDirectory { get; set; }
        bool FolderWatchSearchSubfolders { get; set; }
        List<IPortableDevice> PortableDevices { get; set; }
    }
}
