/*
 * Backs a device selection dialog. It lists the connected recording, playback, control and
 * portable devices, keeps one selection for each kind, and writes the chosen ones to device and
 * portable settings when saved. The constructor subscribes to device detection and removal events,
 * reads the stored settings and loads the devices that are already connected. Later events and
 * Initialise all go through UpdateDeviceLists, which adds, selects or removes entries. Each
 * selection setter sets Modified, and Modified decides whether SaveCommand can run. SaveAndClose
 * saves and sets a save flag before raising RequestClose; ConfirmClose asks for confirmation only
 * when there are unsaved changes, then unsubscribes and publishes that flag.
 */
#region Using References

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm.Native;
using TalraLio.Client.API;
using TalraLio.Client.API.Common;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Devices;
using TalraLio.Client.Devices.Events;
using TalraLio.Client.Devices.Interfaces;
using TalraLio.Client.Devices.Models;
using TalraLio.Client.Module.Devices.Constants;
using TalraLio.Client.Module.Devices.Helpers;
using TalraLio.Client.Module.Devices.Properties;
using TalraLio.Devices.Configuration.Model;
using TalraLio.Devices.Configuration.Services;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;

#endregion

namespace TalraLio.Client.Module.Devices.ViewModel
{
    public class DeviceSelectionViewModel : BindableBase, IDeviceSelectionViewModel, ICloseable, IDataErrorInfo
    {
        #region Private Fields

        /// <summary>
        /// Used both to subscribe to device events and to publish the closed and portable-saved
        /// events.
        /// </summary>
        readonly IEventAggregator _eventAggregator;
        readonly IDeviceManager _deviceManager;
        readonly IUserSettingsService _userSettingsService;
        
        readonly IUserRightService _userRightsService;

        /// <summary>
        /// Each selection setter sets Modified to true, so restoring a stored selection during
        /// loading also enables Save.
        /// </summary>
        DeviceModel _selectedRecordingDevice;
        DeviceModel _selectedPlaybackDevice;
        ControlDevice _selectedControlDevice;
        DeviceModel _selectedPortableDevice;

        DelegateCommand _saveAndCloseCommand;
        bool _doNotShowAgain;
        bool _recordingDevicesEnabled;
        bool _playbackDevicesEnabled;
        bool _portableDevicesEnabled;
        bool _controlDevicesEnabled;

        /// <summary>
        /// Backs Modified; its setter also refreshes SaveCommand.
        /// </summary>
        bool _modified;
        /// <summary>
        /// Set by SaveAndClose before RequestClose is raised, so ConfirmClose skips the discard
        /// prompt and reports SaveRequested as true.
        /// </summary>
        bool _saveRequested;
        bool _showCheckbox;

        /// <summary>
        /// Only non-null while ConfirmClose is showing its prompt; it is cleared as soon as the
        /// answer has been read.
        /// </summary>
        IConfirmation _closeConfirmation;

        readonly IPortableDeviceSettingsService _portableDeviceSettingsService;
        readonly IInteractionRequestService _interactionRequestService;

        IInteractionRequest _confirmationRequest;

        /// <summary>
        /// Settings are read once in the constructor and changed in place. SaveAndClose writes them
        /// back through the device manager.
        /// </summary>
        readonly IDeviceConfiguration _deviceSettings;
        readonly IPortableDeviceConfiguration _portableDeviceSettings;
        /// <summary>
        /// Every connected device known to the dialog, keyed by Id. The removal helpers check it to
        /// see whether a shared control entry or sync driver still belongs to a device that is
        /// present.
        /// </summary>
        readonly List<DeviceModel> _availableDevices;

        /// <summary>
        /// When true, the IDataErrorInfo indexer returns a warning for SelectedControlDevice.
        /// </summary>
        bool _showControlDevicesWarning;

        #endregion Private Fields

        #region Public Events

        /// <summary>
        /// Starts with an empty handler, so SaveAndClose can raise it without a null check.
        /// </summary>
        public event Action RequestClose = () => { };

        #endregion Public Events

        #region Constructors

        /// <summary>
        /// Every dependency is null-checked before any state is touched. The order afterwards
        /// matters: the collections must exist before the event handlers or LoadAllConnectedDevices
        /// can fill them, and the settings must be read before loading, because loading restores
        /// selections from them.
        /// </summary>
        public DeviceSelectionViewModel(ISession session,
                                        IEventAggregator eventAggregator,
                                        IThreadOptionProvider threadOptionProvider,
                                        IDeviceManager deviceManager,
                                        IPortableDeviceSettingsService portableDeviceSettingsService,
                                        IInteractionRequestService interactionRequestService,
                                        IWaitEventProvider waitEventProvider)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            if (eventAggregator == null)
            {
                throw new ArgumentNullException(nameof(eventAggregator));
            }

            if (threadOptionProvider == null)
            {
                throw new ArgumentNullException(nameof(threadOptionProvider));
            }

            if (deviceManager == null)
            {
                throw new ArgumentNullException(nameof(deviceManager));
            }

            if (portableDeviceSettingsService == null)
            {
                throw new ArgumentNullException(nameof(portableDeviceSettingsService));
            }

            if (interactionRequestService == null)
            {
                throw new ArgumentNullException(nameof(interactionRequestService));
            }

            if (waitEventProvider == null)
            {
                throw new ArgumentNullException(nameof(waitEventProvider));
            }

            _eventAggregator = eventAggregator;
            _deviceManager = deviceManager;
            _portableDeviceSettingsService = portableDeviceSettingsService;
            _interactionRequestService = interactionRequestService;

            // The user settings service stores the DoNotShowAgain choice. The rights service
            // answers the CanCreate and CanImport checks.
            _userSettingsService = session.GetService<IUserSettingsService>();
            _userRightsService = session.GetService<IUserRightService>();

            RecordingDevices = new System.Collections.ObjectModel.ObservableCollection<DeviceModel>();
            PlaybackDevices = new System.Collections.ObjectModel.ObservableCollection<DeviceModel>();
            ControlDevices = new System.Collections.ObjectModel.ObservableCollection<ControlDevice>();
            PortableDevices = new System.Collections.ObjectModel.ObservableCollection<DeviceModel>();
            _availableDevices = new List<DeviceModel>();

            // Both handlers run on the thread given by the UserInterface option, so the observable
            // collections bound to the view are changed on that thread.
            _eventAggregator.GetEvent<DeviceDetectedEvent>().Subscribe(OnDevicesDetected, threadOptionProvider.UserInterface);
            _eventAggregator.GetEvent<DeviceRemovedEvent>().Subscribe(OnDevicesRemoved, threadOptionProvider.UserInterface);
            // The wait event is signalled only after both subscriptions exist. Moving this line
            // above them would release a waiter before this instance receives device events.
            waitEventProvider.GetAutoResetWaitEvent().Set();

            _deviceSettings = _deviceManager.RetrieveSettings();
            _portableDeviceSettings = _portableDeviceSettingsService.RetrieveSettings();

            // Loading here goes through the selection setters, so Modified can already be true
            // when the dialog opens.
            LoadAllConnectedDevices();
        }

        #endregion

        #region Properties

        public bool ShowCheckbox
        {
            get { return _showCheckbox; }
            set
            {
                if (_showCheckbox == value)
                {
                    return;
                }

                _showCheckbox = value;
                OnPropertyChanged(() => ShowCheckbox);
            }
        }

        /// <summary>
        /// Sends the given devices through the same path as a detection event. Connected ones are
        /// added and selected, and disconnected ones are removed.
        /// </summary>
        public void Initialise(IList<DeviceModel> devices, bool showCheckbox)
        {
            ShowCheckbox = showCheckbox;

            if (devices == null)
            {
                throw new ArgumentNullException(nameof(devices));
            }

            UpdateDeviceLists(devices);
        }

        #region Recording Devices

        public DeviceModel SelectedRecordingDevice
        {
            get { return _selectedRecordingDevice; }
            set
            {
                if (_selectedRecordingDevice == value)
                {
                    return;
                }

                _selectedRecordingDevice = value;
                OnPropertyChanged(() => SelectedRecordingDevice);
                Modified = true;
            }
        }

        /// <summary>Gets the recording device list.</summary>
        public System.Collections.ObjectModel.ObservableCollection<DeviceModel> RecordingDevices { get; }

        public bool RecordingDevicesEnabled
        {
            get { return _recordingDevicesEnabled; }
            set
            {
                if (_recordingDevicesEnabled != value)
                {
                    _recordingDevicesEnabled = value;
                    OnPropertyChanged(() => RecordingDevicesEnabled);
                }
            }
        }
        /// <summary>
        /// True only when the session user holds the FileNew right.
        /// </summary>
        public bool CanCreateVoiceTasks
        {
            get { return _userRightsService.UserHasRight(NetCommon.PelriRo.UserRights.FileNew); }
        }

        public bool CanImportVoiceTasks
        {
            get
            {
                var rights = new[]
                {
                    NetCommon.PelriRo.UserRights.FileImport,
                    NetCommon.PelriRo.UserRights.SubmitOnBehalfOf,
                    NetCommon.PelriRo.UserRights.ImportVoiceTasksOnBehalfOfAnyUser
                };
                return _userRightsService.UserHasSubsetOfRights(rights);
            }
        }

        #endregion Recording Devices

        #region Playback Devices

        public DeviceModel SelectedPlaybackDevice
        {
            get { return _selectedPlaybackDevice; }
            set
            {
                if (_selectedPlaybackDevice == value)
                {
                    return;
                }

                _selectedPlaybackDevice = value;
                OnPropertyChanged(() => SelectedPlaybackDevice);
                Modified = true;
            }
        }

        /// <summary>Gets the playback device list.</summary>
        public System.Collections.ObjectModel.ObservableCollection<DeviceModel> PlaybackDevices { get; }

        public bool PlaybackDevicesEnabled
        {
            get { return _playbackDevicesEnabled; }
            set
            {
                if (_playbackDevicesEnabled != value)
                {
                    _playbackDevicesEnabled = value;
                    OnPropertyChanged(() => PlaybackDevicesEnabled);
                }
            }
        }

        #endregion Playback Devices

        #region Portable Devices

        public DeviceModel SelectedPortableDevice
        {
            get { return _selectedPortableDevice; }
            set
            {
                // Changing the portable selection sets Modified, like the other selections.
                if (_selectedPortableDevice != value && _selectedPortableDevice != value)
                {
                    _selectedPortableDevice = value;
                    OnPropertyChanged(() => SelectedPortableDevice);
                    Modified = true;
                }
            }
        }

        /// <summary>Gets the portable device list.</summary>
        public System.Collections.ObjectModel.ObservableCollection<DeviceModel> PortableDevices { get; }

        public bool PortableDevicesEnabled
        {
            get { return _portableDevicesEnabled; }
            set
            {
                if (_portableDevicesEnabled != value)
                {
                    _portableDevicesEnabled = value;
                    OnPropertyChanged(() => PortableDevicesEnabled);
                }
            }
        }

        #endregion Portable Devices

        #region Control Devices

        public ControlDevice SelectedControlDevice
        {
            get { return _selectedControlDevice; }
            set
            {
                if (_selectedControlDevice != value)
                {
                    _selectedControlDevice = value;
                    OnPropertyChanged(() => SelectedControlDevice);
                    Modified = true;
                }
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<ControlDevice> ControlDevices { get; }

        public bool ControlDevicesEnabled
        {
            get { return _controlDevicesEnabled; }
            set
            {
                if (_controlDevicesEnabled != value)
                {
                    _controlDevicesEnabled = value;
                    OnPropertyChanged(() => ControlDevicesEnabled);
                }
            }
        }

        #endregion Control Devices
        
        #region Common Helpers

        /// <summary>
        /// Returns whether the dialog may close. With unsaved changes and no save, it shows a
        /// warning confirmation and uses its Confirmed answer. The answer is read straight after
        /// the raise, so the code relies on the interaction finishing before the call returns. When
        /// closing is allowed, it unsubscribes from both device events, publishes
        /// DeviceDetectionClosedEvent with the save flag and resets Modified.
        /// </summary>
        public bool ConfirmClose()
        {
            var permitClose = true;
            if (Modified && !_saveRequested)
            {
                _closeConfirmation = new DetailedConfirmation
                {
                    Title = Resources.CancelConfirmationTitle,
                    Caption = Resources.CancelConfirmationCaption,
                    Content = Resources.CancelConfirmationContent,
                    MessageType = MessageType.Warning
                };
                _interactionRequestService.RaiseConfirmationInteraction(ConfirmationRequest, _closeConfirmation);
                permitClose = _closeConfirmation.Confirmed;
                _closeConfirmation = null;
            }

            if (permitClose)
            {
                _eventAggregator.GetEvent<DeviceDetectedEvent>().Unsubscribe(OnDevicesDetected);
                _eventAggregator.GetEvent<DeviceRemovedEvent>().Unsubscribe(OnDevicesRemoved);

                // After a save, Modified is still true here, which is why the check above also
                // tests _saveRequested.
                _eventAggregator.GetEvent<DeviceDetectionClosedEvent>().Publish(new DeviceDetectionClosedEventArgs { SaveRequested = _saveRequested });
                Modified = false;
            }           

            return permitClose;
        }

        #endregion Common Helpers

        #region Buttons

        /// <summary>
        /// Created on first access. The command can run only while Modified is true.
        /// </summary>
        public System.Windows.Input.ICommand SaveCommand => _saveAndCloseCommand ?? (_saveAndCloseCommand = new DelegateCommand(SaveAndClose, () => Modified));

        #endregion Buttons

        #region Common

        /// <summary>
        ///     An indicator that the user has unsaved changes, used to control whether the Save
        ///     command is available.
        /// </summary>
        public bool Modified
        {
            get { return _modified; }
            set
            {
                if (_modified != value)
                {
                    _modified = value;
                    OnPropertyChanged(() => Modified);
                }

                // This runs even when the value did not change, so IsActive and CanExecute are
                // refreshed on every assignment. Nothing happens until SaveCommand has been read
                // once and the command exists.
                if (_saveAndCloseCommand != null)
                {
                    _saveAndCloseCommand.IsActive = _modified;
                    _saveAndCloseCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public bool DoNotShowAgain
        {
            get { return _doNotShowAgain; }
            set
            {
                if (_doNotShowAgain != value)
                {
                    _doNotShowAgain = value;
                    OnPropertyChanged(() => DoNotShowAgain);
                }
            }
        }

        /// <summary>
        /// Created on first access. ConfirmClose raises its close confirmation through this
        /// request.
        /// </summary>
        public IInteractionRequest ConfirmationRequest => _confirmationRequest ?? (_confirmationRequest = new InteractionRequest<IConfirmation>());

        public bool ShowControlDevicesWarning
        {
            get { return _showControlDevicesWarning; }
            set
            {
                if (_showControlDevicesWarning != value)
                {
                    _showControlDevicesWarning = value;
                    OnPropertyChanged(() => ShowControlDevicesWarning);
                    // Raising a change for SelectedControlDevice as well makes a binding that
                    // validates through the indexer read the warning again.
                    OnPropertyChanged(() => SelectedControlDevice);
                }
            }
        }

        /// <summary>
        /// There is never an error for the whole object; validation is done per property through
        /// the indexer.
        /// </summary>
        public string Error => null;

        public string this[string columnName] => ValidateDeviceList(columnName);

        #endregion Common

        #endregion Public Properties

        #region Loading Devices

        /// <summary>Called when a new device is plugged in.</summary>
        /// <param name="args">
        ///     The <see cref="DevicesDetectedEventArgs" /> instance containing the event data.
        /// </param>
        void OnDevicesDetected(DevicesDetectedEventArgs args)
        {
            if (args?.Devices != null)
            {
                UpdateDeviceLists(args.Devices);
            }
        }

        /// <summary>Called when a device is removed from the system.</summary>
        /// <param name="args">The <see cref="DeviceRemovedEventArgs" /> instance containing the event data.</param>
        void OnDevicesRemoved(DeviceRemovedEventArgs args)
        {
            if (args?.Devices != null)
            {
                UpdateDeviceLists(args.Devices);
            }
        }
        
        /// <summary>
        /// Runs in two passes. Connected devices are first added to each list they qualify for and
        /// selected. Disconnected devices are then removed, and each list whose last entry goes is
        /// disabled. A device that records and also syncs appears in both the recording and
        /// portable lists. Null input is ignored.
        /// </summary>
        void UpdateDeviceLists(IList<DeviceModel> devices)
        {
            if (devices == null)
            {
                return;
            }

            foreach (var device in devices.Where(x => x.Connected))
            {
                // A device already known by Id is not added again. For audio devices, the bitwise
                // OR merges its AudioType flags, so an Id reported once for one audio role and
                // again for another keeps both roles.
                var availableDevice = _availableDevices.FirstOrDefault(x => x.Id == device.Id);
                if (availableDevice == null)
                {
                    _availableDevices.Add(device);
                }
                else if (device.IsAudioDevice)
                {
                    availableDevice.AudioType |= device.AudioType;
                }

                if (device.IsRecordingDevice)
                {
                    AddRecordingDevice(device);
                    SelectRecordingDevice(device.Id, device.IsSyncDevice);
                    RecordingDevicesEnabled = true;
                }

                if (device.IsPlaybackDevice)
                {
                    AddPlaybackDevice(device);
                    SelectPlaybackDevice(device.Id, device.IsSyncDevice);
                    PlaybackDevicesEnabled = true;
                }

                if (device.IsControlDevice)
                {
                    AddControlDevices(device);
                    // Passing true lets SelectControlDevice check whether the device exposes
                    // several control entries and show the warning.
                    SelectControlDevice(device, true);
                    ControlDevicesEnabled = true;
                }

                if (device.IsSyncDevice && device.IsRecordingDevice)
                {
                    AddPortableDevice(device);
                    SelectPortableDevice(device);
                    PortableDevicesEnabled = true;
                }
            }

            if (devices.Any(x => !x.Connected))
            {
                foreach (var device in devices.Where(x => !x.Connected))
                {
                    // The device is removed from the known set before the helpers run.
                    // RemoveControlDevice and RemovePortableDevice then see only the devices that
                    // remain.
                    _availableDevices.RemoveAll(x => x.Id == device.Id);

                    if (device.IsRecordingDevice)
                    {
                        RemoveRecordingDevice(device);

                        if (!RecordingDevices.Any())
                        {
                            RecordingDevicesEnabled = false;
                         
                        }
                    }

                    if (device.IsPlaybackDevice)
                    {
                        RemovePlaybackDevice(device);

                        if (!PlaybackDevices.Any())
                        {
                            PlaybackDevicesEnabled = false;
                        }
                    }

                    if (device.IsControlDevice)
                    {
                        RemoveControlDevice(device);

                        if (!ControlDevices.Any())
                        {
                            ControlDevicesEnabled = false;
                        }
                    }

                    if (device.IsSyncDevice)
                    {
                        RemovePortableDevice(device);

                        if (!PortableDevices.Any())
                        {
                            PortableDevicesEnabled = false;
                        }
                    }
                }

                // When the last known device disconnects, Modified is cleared, which also disables
                // Save.
                if (_availableDevices.Count == 0)
                {
                    Modified = false;
                }
            }
        }

        #region Recording Devices

        void AddRecordingDevice(DeviceModel device)
        {
            // Entries are unique by Id. A new device goes to the top of the list.
            if (RecordingDevices.All(x => x.Id != device.Id))
            {
                RecordingDevices.Insert(0, device);
            }
        }

        /// <summary>
        /// A sync-capable device is selected only when nothing is selected yet, so plugging one in
        /// keeps the user's choice. Any other device always takes the selection; if no entry has
        /// that Id, the selection becomes null.
        /// </summary>
        void SelectRecordingDevice(string deviceId, bool hasDeviceSyncCapability)
        {
            if (hasDeviceSyncCapability)
            {
                if (SelectedRecordingDevice == null)
                {
                    SelectedRecordingDevice = RecordingDevices.FirstOrDefault(x => x.Id == deviceId);
                }
            }
            else
            {
                SelectedRecordingDevice = RecordingDevices.FirstOrDefault(x => x.Id == deviceId);
            }
           
        }

        /// <summary>
        /// If the removed device is selected, the selection first moves to the first other
        /// supported entry, or to null if there is none. The entry is removed only after that, so
        /// the selection never points at a removed item.
        /// </summary>
        void RemoveRecordingDevice(DeviceModel device)
        {
            if (RecordingDevices.Any(x => x.Id == device.Id))
            {
                if (SelectedRecordingDevice != null && SelectedRecordingDevice.Id == device.Id)
                {
                    if (RecordingDevices.Any(x => x.IsSupported && x.Id != device.Id))
                    {
                        SelectedRecordingDevice = RecordingDevices.FirstOrDefault(x => x.IsSupported && x.Id != device.Id);
                    }
                    else
                    {
                        SelectedRecordingDevice = null;
                    }
                }

                RecordingDevices.Remove(RecordingDevices.FirstOrDefault(x => x.Id == device.Id));
            }
        }

        #endregion

        #region Playback Devices

        /// <summary>
        /// Entries are unique by Id. A new device goes to the top, as for recording devices.
        /// </summary>
        void AddPlaybackDevice(DeviceModel device)
        {
            if (PlaybackDevices.All(x => x.Id != device.Id))
            {
                PlaybackDevices.Insert(0, device);
            }
        }

        /// <summary>
        /// Same rule as SelectRecordingDevice: a sync-capable device never replaces an existing
        /// playback selection.
        /// </summary>
        void SelectPlaybackDevice(string deviceId, bool hasDeviceSyncCapability)
        {
            if (hasDeviceSyncCapability)
            {
                if (SelectedPlaybackDevice == null)
                {
                    SelectedPlaybackDevice = PlaybackDevices.FirstOrDefault(x => x.Id == deviceId);
                }
            }
            else
            {
                SelectedPlaybackDevice = PlaybackDevices.FirstOrDefault(x => x.Id == deviceId);
            }
        }

        /// <summary>
        /// The selection moves to another supported entry, or to null, before the entry is removed.
        /// </summary>
        void RemovePlaybackDevice(DeviceModel device)
        {
            if (PlaybackDevices.Any(x => x.Id == device.Id))
            {
                if (SelectedPlaybackDevice != null && SelectedPlaybackDevice.Id == device.Id)
                {
                    if (PlaybackDevices.Any(x => x.IsSupported && x.Id != device.Id))
                    {
                        SelectedPlaybackDevice = PlaybackDevices.FirstOrDefault(x => x.IsSupported && x.Id != device.Id);
                    }
                    else
                    {
                        SelectedPlaybackDevice = null;
                    }
                }

                PlaybackDevices.Remove(PlaybackDevices.FirstOrDefault(x => x.Id == device.Id));
            }
        }

        #endregion

        #region Control Devices

        /// <summary>
        /// Control entries are unique by DisplayName, so two devices exposing the same name share
        /// one list entry.
        /// </summary>
        void AddControlDevices(DeviceModel device)
        {
            foreach (var controlDevice in device.ControlDevices)
            {
                if (ControlDevices.All(x => x.DisplayName != controlDevice.DisplayName))
                {
                    ControlDevices.Add(controlDevice);
                }
            }
        }

        /// <summary>
        /// The device's entry marked IsDefault is chosen, or its first entry if none is marked.
        /// device.ControlDevices must not be empty here, because First throws on an empty list. The
        /// list entry is matched by DisplayName.
        /// </summary>
        void SelectControlDevice(DeviceModel device, bool validateControlDevices = false)
        {
            var defaultControlDevice = device.ControlDevices.FirstOrDefault(x => x.IsDefault) ?? device.ControlDevices.First();
            if (device.IsSyncDevice)
            {
                if (SelectedControlDevice == null)
                {
                    SelectedControlDevice = ControlDevices.FirstOrDefault(x => x.DisplayName == defaultControlDevice.DisplayName);
                }
                else
                {
                    // A sync device that does not change an existing selection also skips
                    // validation, so the current warning state stays as it is.
                    validateControlDevices = false;
                }
            }
            else
            {
                SelectedControlDevice = ControlDevices.FirstOrDefault(x => x.DisplayName == defaultControlDevice.DisplayName);
            }
           

            if (validateControlDevices)
            {
                ValidateControlDevices(device.ControlDevices);
            }
        }

        /// <summary>
        /// A control entry is dropped only when no remaining control device exposes the same
        /// DisplayName. If the selection is then empty, it goes to the most recently added
        /// remaining control device, which also re-runs validation. If no control device remains,
        /// the warning is cleared.
        /// </summary>
        void RemoveControlDevice(DeviceModel device)
        {
            foreach (var controlDevice in device.ControlDevices)
            {
                if (_availableDevices.Where(x => x.IsControlDevice).SelectMany(x => x.ControlDevices).All(x => x.DisplayName != controlDevice.DisplayName))
                {
                    var existingControlDevice = ControlDevices.FirstOrDefault(x => x.DisplayName == controlDevice.DisplayName);
                    if (existingControlDevice != null)
                    {
                        ControlDevices.Remove(existingControlDevice);
                    }

                    // When the entry was not in the list, existingControlDevice is null, and this
                    // only assigns null again to an already empty selection.
                    if (SelectedControlDevice == existingControlDevice)
                    {
                        SelectedControlDevice = null;
                    }
                }
            }

            if (SelectedControlDevice == null)
            {
                var controlDevice = _availableDevices.LastOrDefault(x => x.IsControlDevice);
                if (controlDevice != null)
                {
                    SelectControlDevice(controlDevice, true);
                }
                else
                {
                    ShowControlDevicesWarning = false;
                }
            }
        }

        #endregion

        #region Portable Devices

        /// <summary>
        /// Portable entries are unique by SyncDriver rather than Id. Two devices with the same
        /// driver share one entry.
        /// </summary>
        void AddPortableDevice(DeviceModel device)
        {
            if (PortableDevices.All(x => x.SyncDriver != device.SyncDriver))
            {
                PortableDevices.Insert(0, device);
            }
        }

        /// <summary>
        /// Selects the entry whose SyncDriver matches the device. This may be an earlier device
        /// with the same driver, not the device passed in.
        /// </summary>
        void SelectPortableDevice(DeviceModel device)
        {
            SelectedPortableDevice = PortableDevices.FirstOrDefault(x => x.SyncDriver == device.SyncDriver);
        }

        /// <summary>
        /// The entry is dropped only when no remaining sync device uses that SyncDriver. If the
        /// selection ends up empty, it falls back to the first remaining entry, or to null.
        /// </summary>
        void RemovePortableDevice(DeviceModel device)
        {
            if (_availableDevices.Where(x => x.IsSyncDevice).All(x => x.SyncDriver != device.SyncDriver))
            {
                var existingPortableDevice = PortableDevices.FirstOrDefault(x => x.SyncDriver == device.SyncDriver);
                if (existingPortableDevice != null)
                {
                    PortableDevices.Remove(existingPortableDevice);
                }

                if (SelectedPortableDevice == existingPortableDevice)
                {
                    SelectedPortableDevice = null;
                }
            }

            if (SelectedPortableDevice == null)
            {
                SelectedPortableDevice = PortableDevices.FirstOrDefault();
            }
        }

        #endregion

        #endregion

        #region Opening Devices

        /// <summary>
        /// The portable device is saved only when its SyncDriver differs from the stored one.
        /// Recording and playback devices are stored by FriendlyName, which is how
        /// LoadAllConnectedDevices finds them again. Device settings are saved only if at least one
        /// of the three selections is set. The save flag is set before RequestClose, so the close
        /// that follows skips the discard prompt.
        /// </summary>
        void SaveAndClose()
        {
            if (SelectedPortableDevice != null && _portableDeviceSettings != null && SelectedPortableDevice.SyncDriver != _portableDeviceSettings.SelectedDeviceId)
            {
                SavePortableDevice();
            }

            if (SelectedRecordingDevice != null || SelectedPlaybackDevice != null || SelectedControlDevice != null)
            {
                if (SelectedRecordingDevice != null)
                {
                    _deviceSettings.SelectedRecordingDevice = SelectedRecordingDevice.FriendlyName;
                }

                if (SelectedPlaybackDevice != null)
                {
                    _deviceSettings.SelectedPlaybackDevice = SelectedPlaybackDevice.FriendlyName;
                }

                if (SelectedControlDevice != null)
                {
                    _deviceManager.SetControlDevice(_deviceSettings, SelectedControlDevice);
                }

                _deviceManager.UpdateSettings(_deviceSettings);
            }

            _saveRequested = true;

            // DoNotShowAgain is stored on every save, whatever devices were chosen.
            _userSettingsService.SetLocalSetting(UserSettingKeys.StopAutomaticDeviceDetection, DoNotShowAgain);

            RequestClose();
        }

        #endregion 

        /// <summary>Loads all the connected devices.</summary>
        void LoadAllConnectedDevices()
        {
            // With a null result, nothing is loaded and every list stays disabled.
            var allDevices = _deviceManager.GetConnectedDevices();

            if (allDevices == null)
            {
                return;
            }

            _availableDevices.AddRange(allDevices);

            if (allDevices.Any(x => x.IsRecordingDevice))
            {
                RecordingDevices.AddRange(allDevices.Where(x => x.IsRecordingDevice));

                // The stored FriendlyName is matched to a listed device. Passing false for the
                // sync flag makes the selection apply even if one already exists.
                if (!string.IsNullOrEmpty(_deviceSettings.SelectedRecordingDevice))
                {
                    var selectedRecordingDevice = RecordingDevices.FirstOrDefault(x => x.FriendlyName == _deviceSettings.SelectedRecordingDevice);

                    if (selectedRecordingDevice != null)
                    {
                        SelectRecordingDevice(selectedRecordingDevice.Id, false);
                    }
                }

                RecordingDevicesEnabled = true;
            }

            if (allDevices.Any(x => x.IsPlaybackDevice))
            {
                PlaybackDevices.AddRange(allDevices.Where(x => x.IsPlaybackDevice));

                if (!string.IsNullOrEmpty(_deviceSettings.SelectedPlaybackDevice))
                {
                    var selectedPlaybackDevice = PlaybackDevices.FirstOrDefault(x => x.FriendlyName == _deviceSettings.SelectedPlaybackDevice);

                    if (selectedPlaybackDevice != null)
                    {
                        SelectPlaybackDevice(selectedPlaybackDevice.Id, false);
                    }
                }

                PlaybackDevicesEnabled = true;
            }

            if (allDevices.Any(x => x.IsControlDevice))
            {
                foreach (var device in allDevices.Where(x => x.IsControlDevice))
                {
                    AddControlDevices(device);
                }
                ControlDevicesEnabled = true;


                // With no stored choice, the default entry of the last control device in the list
                // is selected, and validation runs. The Any check above makes sure Last finds a
                // device.
                if (string.IsNullOrEmpty(_deviceSettings.SelectedControlDevice))
                {
                    SelectControlDevice(allDevices.Last(x => x.IsControlDevice), true);
                }
                else if (_deviceSettings.SelectedControlDevice == TalraLio.Client.Devices.DeviceManager.HIDControlDeviceID.ToString("B"))
                {
                    var guid = _deviceManager.GetHIDSpecificDevice(_deviceSettings);

                    if (guid != null)
                    {
                        SelectedControlDevice = ControlDevices.FirstOrDefault(x => x.GetModelID() == guid);
                    }
                }
                else
                {
                  // Otherwise the stored value is matched against each entry's DriverID in the
                  // same "B" format. With no match, nothing is selected.
                  SelectedControlDevice = ControlDevices.FirstOrDefault(x => x.DriverID.ToString("B") == _deviceSettings.SelectedControlDevice);
                }
            }

            if (allDevices.Any(x => x.IsSyncDevice && x.IsRecordingDevice))
            {
                foreach (var device in allDevices.Where(x => x.IsSyncDevice && x.IsRecordingDevice))
                {
                    AddPortableDevice(device);
                }

                if (_portableDeviceSettings != null)
                {
                    // The stored SelectedDeviceId is compared with SyncDriver, the same key that
                    // SaveAndClose writes.
                    SelectedPortableDevice = PortableDevices.FirstOrDefault(x => x.SyncDriver == _portableDeviceSettings.SelectedDeviceId);
                }

                PortableDevicesEnabled = true;
            }
        }

        /// <summary>
        /// Called only when a portable device is selected and portable settings exist. It writes
        /// the driver, saves it and publishes PortableDeviceSavedEvent with empty arguments.
        /// </summary>
        void SavePortableDevice()
        {
            _portableDeviceSettings.SelectedDeviceId = SelectedPortableDevice.SyncDriver;
            _portableDeviceSettingsService.UpdateSettings(_portableDeviceSettings);

            _eventAggregator.GetEvent<PortableDeviceSavedEvent>().Publish(new PortableDeviceSavedEventArgs());
        }

        /// <summary>
        /// The warning shows when the device exposes more than one control entry. For example, 2
        /// entries give true and 1 entry gives false.
        /// </summary>
        void ValidateControlDevices(List<ControlDevice> controlDevices)
        {
            ShowControlDevicesWarning = controlDevices.Count > 1;
        }

        /// <summary>
        /// Only SelectedControlDevice can report an error, and only while the warning is on. Every
        /// other property name gives null, which means valid.
        /// </summary>
        string ValidateDeviceList(string propertyName)
        {
            if (propertyName == nameof(SelectedControlDevice))
            {
                if (!ShowControlDevicesWarning)
                    return null;

                return Resources.ControlDeviceWarning;
            }

            return null;
        }
    }
}
