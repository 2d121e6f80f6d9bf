/*
 * Settings page contract for a portable device. It exposes the device chosen by Guid from
 * PortableDevices, import type, auto delete, a password string and the folder watch directory with
 * a subfolder option and browse command. Read-only flags report selection, encryption support and
 * folder watch state.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using TalraLio.Devices.Configuration.Model;
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.Module.Devices.Interfaces
{
    public interface IPortableDeviceSettingsViewModel : ISettingsContentViewModel
    {
        bool DeviceSelected { get; }
        bool SupportsEncryption { get; }
        bool FolderWatch { get; }
        Guid SelectedPortableDevice { get; set; }
        bool AutoDelete { get; set; }
        PortableDeviceImportType ImportType { get; set; }
        string PasswordString { get; set; }
        string FolderWatchDirectory { get; set; }
        bool FolderWatchSearchSubfolders { get; set; }
        ICommand BrowseFolderCommand { get; }
        ObservableCollection<IPortableDevice> PortableDevices { get; }
    }
}
