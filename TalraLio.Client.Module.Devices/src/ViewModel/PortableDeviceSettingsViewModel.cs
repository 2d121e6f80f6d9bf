/*
 * Loads one portable-device configuration from the settings service at construction and exposes
 * its fields as bindable properties, so every setter writes straight into that shared object,
 * raises change notification and sets Modified. The device list starts with a "none" entry whose
 * Id is Guid.Empty, followed by the configured devices with duplicate Ids removed. A stored
 * selection matching no list entry is reset to Guid.Empty. Save writes the same configuration
 * object back through the service and clears Modified. The inherited Save and Close commands are
 * joined to the global settings commands during construction.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm.Native;
using System.Windows.Input;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Commands;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.ViewModel;
using TalraLio.Client.Common.UI.Interfaces;
using TalraLio.Client.Module.Devices.Interfaces;
using TalraLio.Devices.Configuration.Model;
using TalraLio.Devices.Configuration.Services;

using p = TalraLio.Client.Module.Devices.Properties;

namespace TalraLio.Client.Module.Devices.ViewModel
{
    /// <summary>
    /// ViewModel for the portable device settings page
    /// </summary>
    public class PortableDeviceSettingsViewModel : SettingsViewModelBase, IPortableDeviceSettingsViewModel
    {
        #region Fields

        /// <summary>
        /// Contains the field for the PortableDevices property
        /// </summary>
        private readonly ObservableCollection<IPortableDevice> _portableDevices = new ObservableCollection<IPortableDevice>();
        /// <summary>
        /// Supplies the configuration in the constructor and receives it back in Save.
        /// </summary>
        private readonly IPortableDeviceSettingsService _portableDeviceSettingsService;
        /// <summary>
        /// Read once in the constructor; every property below reads and writes this instance, and
        /// Save persists it.
        /// </summary>
        private readonly IPortableDeviceConfiguration _portableDeviceConfiguration;

        /// <summary>
        /// Opens the folder picker for BrowseFolderCommand.
        /// </summary>
        private readonly IFolderBrowserDialogWrapper _folderBrowserDialog;
        private DelegateCommand _browseFolderCommand;

        /// <summary>
        /// Guid reference to the integrated folder share. Not part of the XSD as it is just a reference point.
        /// </summary>
        private readonly Guid _folderWatchGuid = new Guid("A2B17047-EB73-4016-9BEC-A287E13CDFF8");

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PortableDeviceSettingsViewModel" /> class.
        /// </summary>
        public PortableDeviceSettingsViewModel(IPortableDeviceSettingsService portableDeviceSettingsService, IFolderBrowserDialogWrapper folderBrowserDialogWrapper, IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
            _portableDeviceSettingsService = portableDeviceSettingsService;
            // The configuration is fetched only here, so edits made elsewhere after construction
            // are not seen by this instance.
            _portableDeviceConfiguration = _portableDeviceSettingsService.RetrieveSettings();
            _folderBrowserDialog = folderBrowserDialogWrapper;
            
            // The "none" entry comes first, so a Guid.Empty selection always has a matching list
            // entry.
            _portableDevices.Add(new PortableDevice { Id = Guid.Empty, Name = p.Resources.NoPortableDevice });
            // With no configured devices, only the "none" entry is listed.
            if (_portableDeviceConfiguration.PortableDevices != null)
            {
                // Keeps the first device of each Id in configuration order, so two entries sharing
                // Id A appear once, as the earlier one. SupportsEncryption relies on this, because
                // SingleOrDefault throws when more than one entry matches.
                _portableDevices.AddRange(_portableDeviceConfiguration.PortableDevices.GroupBy(x => x.Id).Select(grp => grp.First()));
            }

            // The check runs after the list is built, so it covers both the "none" entry and the
            // configured devices.
            if (_portableDevices.FirstOrDefault(x => x.Id == _portableDeviceConfiguration.SelectedDeviceId) == null)
            {
                // Assigned on the configuration directly rather than through
                // SelectedPortableDevice, so no change notification is raised and Modified is not
                // set.
                _portableDeviceConfiguration.SelectedDeviceId = Guid.Empty;
            }

            ConfigureGlobalCommands();
        }

        #endregion

        #region Public Properties

        public ICommand BrowseFolderCommand
        {
            get
            {
                // Created on first access and cached, so bindings always receive the same command
                // instance.
                return _browseFolderCommand ?? (_browseFolderCommand = new DelegateCommand(OnBrowseFolder));
            }
        }

        #endregion

        #region Private Methods

        private void ConfigureGlobalCommands()
        {
            // Registration lets the global Save and Close actions reach this page's inherited
            // commands.
            GlobalSettingsCommands.SaveCommand.RegisterCommand(SaveCommand);
            GlobalSettingsCommands.CloseCommand.RegisterCommand(CloseCommand);
        }

        /// <summary>
        /// Saves the changes to the portable device settings.
        /// </summary>
        /// <param name="args">The <see cref="SaveSettingsEventArgs" /> instance containing the event data.</param>
        protected override void Save(SaveSettingsEventArgs args)
        {
            // Persists the same object the property setters have been editing.
            _portableDeviceSettingsService.UpdateSettings(_portableDeviceConfiguration);
            // Cleared only after UpdateSettings returns, so if that call throws, Modified stays
            // true.
            base.Modified = false;
        }

        private void OnBrowseFolder()
        {
            // A null result leaves the directory as it was.
            var folderName = _folderBrowserDialog.SelectFolder(p.Resources.FolderWatchBrowseDescription, true);
            if (folderName != null)
            {
                // Going through the property raises notification and sets Modified.
                FolderWatchDirectory = folderName;
            }
        }

        #endregion

        /// <summary>
        /// The selected device Id, read from and written to the configuration.
        /// </summary>
        public Guid SelectedPortableDevice
        {
            get { return _portableDeviceConfiguration.SelectedDeviceId; }
            set
            {
                // Setting the current value again does nothing and leaves Modified unchanged.
                if (!_portableDeviceConfiguration.SelectedDeviceId.Equals(value))
                {
                    _portableDeviceConfiguration.SelectedDeviceId = value;
                    OnPropertyChanged(() => SelectedPortableDevice);
                    // DeviceSelected, SupportsEncryption and FolderWatch are computed from the
                    // selected Id, so each must be re-announced when it changes.
                    OnPropertyChanged(() => DeviceSelected);
                    OnPropertyChanged(() => SupportsEncryption);
                    OnPropertyChanged(() => FolderWatch);
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the delete after import.
        /// </summary>
        /// <value>
        /// The delete after import.
        /// </value>
        public bool AutoDelete
        {
            get { return _portableDeviceConfiguration.AutoDelete; }
            set
            {
                if (_portableDeviceConfiguration.AutoDelete != value)
                {
                    _portableDeviceConfiguration.AutoDelete = value;
                    OnPropertyChanged(() => AutoDelete);
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the import type.
        /// </summary>
        /// <value>
        /// The import type.
        /// </value>
        public PortableDeviceImportType ImportType
        {
            get { return _portableDeviceConfiguration.ImportType; }
            set
            {
                if (!_portableDeviceConfiguration.ImportType.Equals(value))
                {
                    _portableDeviceConfiguration.ImportType = value;
                    OnPropertyChanged(() => ImportType);
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the password string.
        /// </summary>
        /// <value>
        /// The password string.
        /// </value>
        public string PasswordString
        {
            get { return _portableDeviceConfiguration.Password; }
            set
            {
                // Plain string comparison; null and an empty string count as different, so
                // switching between them marks the page modified.
                if (_portableDeviceConfiguration.Password != value)
                {
                    _portableDeviceConfiguration.Password = value;
                    OnPropertyChanged(() => PasswordString);
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// The folder the folder-watch entry uses; set by typing or through BrowseFolderCommand.
        /// </summary>
        public string FolderWatchDirectory
        {
            get { return _portableDeviceConfiguration.FolderWatchDirectory; }
            set
            {
                if (_portableDeviceConfiguration.FolderWatchDirectory != value)
                {
                    _portableDeviceConfiguration.FolderWatchDirectory = value;
                    OnPropertyChanged(() => FolderWatchDirectory);
                    Modified = true;
                }
            }
        }

        public bool FolderWatchSearchSubfolders
        {
            get { return _portableDeviceConfiguration.FolderWatchSearchSubfolders; }
            set
            {
                if (_portableDeviceConfiguration.FolderWatchSearchSubfolders != value)
                {
                    _portableDeviceConfiguration.FolderWatchSearchSubfolders = value;
                    OnPropertyChanged(() => FolderWatchSearchSubfolders);
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Gets the portable devices.
        /// </summary>
        /// <value>
        /// The portable devices.
        /// </value>
        public ObservableCollection<IPortableDevice> PortableDevices
        {
            get { return _portableDevices; }
        }

        /// <summary>
        /// False only while the "none" entry is selected.
        /// </summary>
        public bool DeviceSelected
        {
            get { return SelectedPortableDevice != Guid.Empty; }
        }

        public bool SupportsEncryption
        {
            get { 
                // Looks up the selected Id in the built list rather than the raw configuration, so
                // duplicates removed earlier cannot match.
                var selectedDevice = _portableDevices.SingleOrDefault(x => x.Id == SelectedPortableDevice);
                // False when no entry matches; otherwise it is the matching device's own flag.
                return selectedDevice != null && selectedDevice.SupportsEncryption;
            }
        }

        /// <summary>
        /// True only when the selected Id equals the fixed folder-watch Guid, which needs no
        /// matching device in the configuration.
        /// </summary>
        public bool FolderWatch
        {
            get { return SelectedPortableDevice.Equals(_folderWatchGuid); }
        }
    }
}
