/*
 * Backs the recorder's audio and control device settings page: it lists connected recording,
 * playback and control devices, restores the saved selections, loads per-driver custom control
 * options and writes everything back on save. The constructor fills the device lists from the
 * device manager, then builds the custom options for the restored control device, and only then
 * starts tracking edits, so loading does not count as a change. Device connect and remove events
 * keep the lists current while the page is open. The control-device list is always rebuilt from
 * _availableControlDevices, which is the shared source for the connect, remove and option-loading
 * paths. A driver instance is created from the control device's DriverID each time options are
 * loaded or saved, and it is released straight after use.
 */
using TalraLio.Client.API;
using TalraLio.Client.Common.Infrastructure.Commands;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Devices.Events;
using TalraLio.Client.Devices.Interfaces;
using TalraLio.Client.Devices.Models;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Module.Recorder.Helpers;
using TalraLio.Client.Module.Recorder.Helpers.ControlBuilders;
using TalraLio.Client.Module.Recorder.Interfaces;
using TalraLio.Devices.Shared;
using TalraLio.Interop2;
using Microsoft.Practices.Prism.PubSubEvents;
using DevExpress.Mvvm.Native;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TalraLio.Client.Audio.Helpers;
using TalraLio.Client.Audio.Settings;
using TalraLio.Client.Audio.ViewModel;
using TalraLio.Devices.Configuration.Model;
using TalraLio.Devices.Configuration.Services;
using System.Collections.ObjectModel;

namespace TalraLio.Client.Module.Recorder.ViewModel
{
    public class RecorderSettingsAudioControlViewModel : AudioSettingsViewModelBase, IRecorderSettingsAudioControlViewModel
    {
        #region Instance Members

        /// <summary>
        /// Parses a driver's layout definition into controls through a ControlFactory.
        /// </summary>
        private readonly IDeviceSettingsParser _deviceSettingsParser;
        /// <summary>
        /// Creates driver instances from a DriverID and releases them afterwards.
        /// </summary>
        private readonly IMarshalUtilities _marshalUtilities;
        private readonly IDeviceManager _deviceManager;

        private bool _advancedControlOptionsExpanded;
        private bool _advancedControlOptionsVisible;
        private bool _alwaysScrollToEnd;
        /// <summary>
        /// While true, programmatic changes to SelectedControlDevice do not force
        /// AlwaysScrollToEnd, so only user-driven selection scrolls the view.
        /// </summary>
        private bool _disableAutoScolling;
        private ObservableCollection<DeviceModel> _recordingDevices = new ObservableCollection<DeviceModel>();
        private ObservableCollection<DeviceModel> _playbackDevices = new ObservableCollection<DeviceModel>();
        private ObservableCollection<ControlDevice> _controlDevices = new ObservableCollection<ControlDevice>();
        private ObservableCollection<object> _customControlSettings = new ObservableCollection<object>();
        /// <summary>
        /// Option values keyed by name that the driver layout fills; any change to this dictionary
        /// marks the page as modified once the constructor has attached CollecionChanged.
        /// </summary>
        private ObservableDictionary<string, object> _customControlSettingValues = new ObservableDictionary<string, object>();
        private DeviceModel _selectedRecordingDevice;
        private DeviceModel _selectedPlaybackDevice;
        private ControlDevice _selectedControlDevice;
        private int _autoBackspace;
        /// <summary>
        /// Control entries grouped by the friendly name of the physical device that offers them,
        /// compared case-insensitively; the first device seen under a name keeps that slot.
        /// </summary>
        private readonly Dictionary<string, List<ControlDevice>> _availableControlDevices;
        private bool _canCreate;

        #endregion // Instance Members

        public RecorderSettingsAudioControlViewModel(IDeviceManager deviceManager,
            IDeviceSettingsParser deviceSettingsParser,
            ISession session,
            IMarshalUtilities marshalUtilities,
            ISettingsEventManager settingsEventManager,
            TaskScheduler taskScheduler,
            IEventAggregator eventAggregator,
            IThreadOptionProvider threadOptionProvider)

            : base(deviceManager, session, eventAggregator, settingsEventManager, taskScheduler)
        {
            _deviceSettingsParser = deviceSettingsParser;
            _marshalUtilities = marshalUtilities;
            _deviceManager = deviceManager;
            // Case-insensitive keys mean two connected devices whose friendly names differ only in
            // case share a single entry.
            _availableControlDevices = new Dictionary<string, List<ControlDevice>>(StringComparer.OrdinalIgnoreCase);

            ConfigureGlobalCommands();
            // Device selection writes backing fields directly so no setter runs; the options for
            // the restored control device are therefore loaded explicitly on the next line.
            FindAndSelectDevices();
            LoadControlDeviceSpecificSettings();

            // Attached only after the initial load, so filling the option values above does not
            // flag a change.
            _customControlSettingValues.CollectionChanged += CollecionChanged;
            // Both handlers run on the UI thread because they change collections bound to the
            // view.
            EventAggregator.GetEvent<DeviceDetectedEvent>().Subscribe(OnDeviceConnected, threadOptionProvider.UserInterface);
            EventAggregator.GetEvent<DeviceRemovedEvent>().Subscribe(OnDeviceRemoved, threadOptionProvider.UserInterface);
            // CanCreate holds only when the RECORD flag is set in the allowed configuration
            // options.
            CanCreate = (_currentSettings.Options & AllowedConfiguration.RECORD) == AllowedConfiguration.RECORD;
            // Clears any modified state raised while the constructor ran.
            Modified = false;
        }

        private void CollecionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            Modified = true;
        }

        #region Instance Overrides

        public bool CanCreate
        {
            get { return _canCreate; }
            set
            {
                _canCreate = value;
                // Assigning a new value to CanCreate does not mark the page as modified.
                OnPropertyChanged(() => CanCreate);
            }
        }


        /// <summary>
        /// Used by the view for user changes and by the device-event handlers; each assignment
        /// marks the page modified, including clearing it to null.
        /// </summary>
        public DeviceModel SelectedRecordingDevice
        {
            get { return _selectedRecordingDevice; }
            set
            {
                _selectedRecordingDevice = value;
                OnPropertyChanged(() => SelectedRecordingDevice);
                Modified = true;
            }
        }

        public ObservableCollection<DeviceModel> RecordingDevices
        {
            get { return _recordingDevices; }
            set
            {
                _recordingDevices = value;
                OnPropertyChanged(() => RecordingDevices);
            }
        }

        public DeviceModel SelectedPlaybackDevice
        {
            get { return _selectedPlaybackDevice; }
            set
            {
                _selectedPlaybackDevice = value;
                OnPropertyChanged(() => SelectedPlaybackDevice);
                Modified = true;
            }
        }

        public ObservableCollection<DeviceModel> PlaybackDevices
        {
            get { return _playbackDevices; }
            set
            {
                _playbackDevices = value;
                OnPropertyChanged(() => PlaybackDevices);
            }
        }

        /// <summary>
        /// Every assignment, even of the same device, rebuilds the custom options through
        /// LoadControlDeviceSpecificSettings and marks the page modified.
        /// </summary>
        public ControlDevice SelectedControlDevice
        {
            get { return _selectedControlDevice; }
            set
            {
                _selectedControlDevice = value;

                // Suppressed while devices are being loaded or reconciled after connect or remove
                // events.
                if (!_disableAutoScolling)
                {
                    AlwaysScrollToEnd = true;
                }

                OnPropertyChanged(() => SelectedControlDevice);
                Modified = true;
                LoadControlDeviceSpecificSettings();
            }
        }


        public ObservableCollection<ControlDevice> ControlDevices
        {
            get { return _controlDevices; }
            set
            {
                _controlDevices = value;
                OnPropertyChanged(() => ControlDevices);
            }
        }


        public int AutoBackspace
        {
            get { return _autoBackspace; }
            set
            {
                // The equality check stops a same-value write from flagging the page as modified.
                if (_autoBackspace != value)
                {
                    _autoBackspace = value;
                    OnPropertyChanged(() => AutoBackspace);
                    Modified = true;
                }
            }
        }

        public ObservableCollection<object> CustomControlSettings
        {
            get { return _customControlSettings; }
            set
            {
                _customControlSettings = value;
                OnPropertyChanged(() => CustomControlSettings);
            }
        }


        public ObservableDictionary<string, object> CustomControlSettingValues
        {
            get { return _customControlSettingValues; }
            set
            {
                _customControlSettingValues = value;
                OnPropertyChanged(() => CustomControlSettingValues);
            }
        }

        public bool AdvancedControlOptionsExpanded
        {
            get { return _advancedControlOptionsExpanded; }
            set
            {
                if (_advancedControlOptionsExpanded != value)
                {
                    _advancedControlOptionsExpanded = value;
                    OnPropertyChanged(() => AdvancedControlOptionsExpanded);
                    // Expanding or collapsing the advanced section both request scrolling to the
                    // end.
                    AlwaysScrollToEnd = true;
                }
            }
        }

        public bool AdvancedControlOptionsVisible
        {
            get { return _advancedControlOptionsVisible; }
            set
            {
                _advancedControlOptionsVisible = value;
                OnPropertyChanged(() => AdvancedControlOptionsVisible);
            }
        }

        public bool AlwaysScrollToEnd
        {
            get { return _alwaysScrollToEnd; }
            set
            {
                if (_alwaysScrollToEnd != value)
                {
                    _alwaysScrollToEnd = value;
                    OnPropertyChanged(() => AlwaysScrollToEnd);
                }
            }
        }

        /// <summary>
        /// Registers the local save and close commands with the shared settings commands, so
        /// invoking those shared commands also runs this view model's commands.
        /// </summary>
        private void ConfigureGlobalCommands()
        {
            GlobalSettingsCommands.SaveCommand.RegisterCommand(SaveCommand);
            GlobalSettingsCommands.CloseCommand.RegisterCommand(CloseCommand);
        }

        /// <summary>
        /// Initial load at construction; auto-scrolling stays off for the whole load and is
        /// re-enabled only at the end.
        /// </summary>
        private void FindAndSelectDevices()
        {
            _disableAutoScolling = true;
            AlwaysScrollToEnd = false;

            var connectedDevices = _deviceManager.GetConnectedDevices();

            // Each device lands in every list its flags allow, so a headset that both records and
            // plays appears in both lists.
            _recordingDevices.AddRange(connectedDevices.Where(x => x.IsRecordingDevice));
            _playbackDevices.AddRange(connectedDevices.Where(x => x.IsPlaybackDevice));

            foreach (var controlDevice in connectedDevices.Where(x => x.IsControlDevice))
            {
                if (!_availableControlDevices.ContainsKey(controlDevice.FriendlyName))
                {
                    _availableControlDevices.Add(controlDevice.FriendlyName, controlDevice.ControlDevices);
                }
            }

            // Must run before SelectControlDevice, which searches the rebuilt ControlDevices list.
            PopulateControlDevices();

            // Set on the field so that restoring the saved value does not mark the page modified.
            _autoBackspace = _currentSettings.AutoBackspace;

            SelectRecordingDevice();
            SelectPlaybackDevice();
            SelectControlDevice();

            _disableAutoScolling = false;
        }

        /// <summary>
        /// The stored selection is a DriverID string; both sides are upper-cased so "{ab12...}"
        /// matches "{AB12...}". If no listed driver matches, the selection becomes null.
        /// </summary>
        private void SelectControlDevice()
        {
            if (_currentSettings.SelectedControlDevice != null)
            {
                _selectedControlDevice = ControlDevices.FirstOrDefault(x => x.DriverID.ToString("B").ToUpper().Equals(_currentSettings.SelectedControlDevice.ToUpper()));
            }
        }

        private void SelectPlaybackDevice()
        {
            if (_currentSettings.SelectedPlaybackDevice != null)
            {
                // Exact friendly-name match first; Save always stores the friendly name.
                _selectedPlaybackDevice = PlaybackDevices.FirstOrDefault(x => x.FriendlyName == _currentSettings.SelectedPlaybackDevice);

                // try with device name too...
                if (_selectedPlaybackDevice == null)
                {
                    // Fallback match on DeviceName that skips devices without one, so an empty
                    // stored value cannot pick a nameless device.
                    _selectedPlaybackDevice = PlaybackDevices.Where(x => !string.IsNullOrEmpty(x.DeviceName)).FirstOrDefault(x => x.DeviceName == _currentSettings.SelectedPlaybackDevice);
                }
            }
        }

        private void SelectRecordingDevice()
        {
            if (_currentSettings.SelectedRecordingDevice != null)
            {
                _selectedRecordingDevice = RecordingDevices.FirstOrDefault(x => x.FriendlyName == _currentSettings.SelectedRecordingDevice);

                // try with device name too...
                if (_selectedRecordingDevice == null)
                {
                    _selectedRecordingDevice = RecordingDevices.Where(x => !string.IsNullOrEmpty(x.DeviceName)).FirstOrDefault(x => x.DeviceName == _currentSettings.SelectedRecordingDevice);
                }
            }
        }

        /// <summary>
        /// Rebuilds ControlDevices from scratch; the current SelectedControlDevice reference is
        /// left untouched even if its entry is no longer listed.
        /// </summary>
        private void PopulateControlDevices()
        {
            ControlDevices.Clear();

            // only populate if we have any control devices available, we can be called without them
            if (!_availableControlDevices.Any())
            {
                return;
            }

            // get an array of supported control devices for this machine
            var supportedDevices = GetSupportedControlDevices();

            // Entries are de-duplicated by DriverID, so when two devices both offer driver X only
            // the first entry is listed. Example: device A offers X and Y and device B offers X,
            // giving the list [X, Y].
            foreach (var controlDevice in _availableControlDevices.SelectMany(x => x.Value))
            {
                if (_controlDevices.All(x => x.DriverID != controlDevice.DriverID))
                {
                    if (supportedDevices.ContainsKey(controlDevice.DriverID))
                    {
                        // Overwrites the entry's DisplayName with the name held in the settings
                        // for that DriverID; entries not found there keep their own DisplayName.
                        controlDevice.DisplayName = supportedDevices[controlDevice.DriverID];
                    }

                    _controlDevices.Add(controlDevice);
                }
            }
        }

        // get an array of supported control devices for this machine
        private Dictionary<Guid, string> GetSupportedControlDevices()
        {
            var retVal = new Dictionary<Guid, string>();

            foreach (var controlDevice in _currentSettings.ControlDevices)
            {
                if (!retVal.ContainsKey(controlDevice.Key))
                {
                    retVal[controlDevice.Key] = controlDevice.Value;
                }
            }

            return retVal;
        }

        protected override void Save(SaveSettingsEventArgs args)
        {
            // Changes are written onto a freshly retrieved settings object, not onto
            // _currentSettings, so fields this page does not edit keep their stored values.
            var currentSettings = DeviceSettingsService.RetrieveSettings();

            // A null selection leaves the previously stored device untouched instead of clearing
            // it.
            if (_selectedRecordingDevice != null)
            {
                currentSettings.SelectedRecordingDevice = _selectedRecordingDevice.FriendlyName;
            }

            if (_selectedControlDevice != null)
            {
                // Stored in braces format, which SelectControlDevice and
                // GetCurrentControlDeviceSettings compare without regard to case.
                currentSettings.SelectedControlDevice = _selectedControlDevice.DriverID.ToString("B");
            }

            if (_selectedPlaybackDevice != null)
            {
                currentSettings.SelectedPlaybackDevice = _selectedPlaybackDevice.FriendlyName;
            }

            currentSettings.AutoBackspace = _autoBackspace;
            // Each stored value is computed by RatioCalculator.FromRatio from the view model's
            // value and the min and max limits held in the loaded settings.
            currentSettings.RecordingVolume = RatioCalculator.FromRatio(_currentSettings.RecordingVolumeMin, _currentSettings.RecordingVolumeMax, RecordingVolume);
            currentSettings.PlaybackVolume = RatioCalculator.FromRatio(_currentSettings.PlaybackVolumeMin, _currentSettings.PlaybackVolumeMax, PlaybackVolume);
            currentSettings.WindingSpeed = RatioCalculator.FromRatio(_currentSettings.WindingSpeedMin, _currentSettings.WindingSpeedMax, WindingSpeed);
            currentSettings.PlaybackSpeed = RatioCalculator.FromRatio(_currentSettings.PlaybackSpeedMin, _currentSettings.PlaybackSpeedMax, PlaybackSpeed);


            // Asks the driver to turn the edited option values into the ControlDeviceSettings map
            // that is saved; if this fails, the retrieved map is left as it was.
            GetControlDeviceSpecificSettingsXml(currentSettings);

            DeviceSettingsService.UpdateSettings(currentSettings);
            // After saving, later edits to the option values no longer set Modified through this
            // handler.
            _customControlSettingValues.CollectionChanged -= CollecionChanged;

            if (_selectedRecordingDevice != null)
            {
                // Other components are told about the recording device by friendly name, and only
                // when one is selected.
                EventAggregator.GetEvent<HealthcareAmbientAudioDeviceChangedEvent>().Publish(new HealthcareAmbientAudioDeviceChangedEventArgs("SelectedAudioDeviceChanged", _selectedRecordingDevice.FriendlyName));
            }

            Modified = false;
        }

        protected override bool IsModified(AudioProperty property)
        {
            return true;
        }

        /// <summary>
        /// Rebuilds the advanced option controls for the selected control device. Both collections
        /// are cleared and the section is hidden first, so a null selection or any failure leaves
        /// an empty, hidden section. The driver instance is released in the finally block on every
        /// path.
        /// </summary>
        private void LoadControlDeviceSpecificSettings()
        {
            IDeviceDriver deviceDriver = null;

            CustomControlSettings.Clear();
            CustomControlSettingValues.Clear();
            AdvancedControlOptionsExpanded = false;
            AdvancedControlOptionsVisible = false;

            if (SelectedControlDevice == null)
            {
                return;
            }

            try
            {
                deviceDriver = _marshalUtilities.CreateFromCLSID<IDeviceDriver>(SelectedControlDevice.DriverID);

                if (deviceDriver != null)
                {
                    // ensure the devicedriver is the correct language
                    try
                    {
                        // Passes the current UI culture's LCID so the driver can provide its text
                        // in that language; a failure here is logged and loading carries on.
                        deviceDriver.OverrideLanguage((uint) CultureInfo.CurrentUICulture.LCID);
                    }
                    catch (Exception exception)
                    {
                        _loggerService.Warn("Unable to load language for device driver " + SelectedControlDevice.DisplayName + ", " + exception.Message);
                    }

                    // Some device models have control restrictions in place for Dictation operations (Foot pedal
                    // activation/usage)
                    var hidDeviceDriver = deviceDriver as IHIDDeviceDriver;

                    if (hidDeviceDriver != null)
                    {
                        // build a list of model IDs associated with this device
                        var itemsList = _availableControlDevices.SelectMany(x => x.Value).Where(x => x.DriverID == SelectedControlDevice.DriverID).ToList();

                        try
                        {
                            var modelIDs = itemsList.Select(x => x.GetModelID()).ToList();

                            // iterate through the list of policies, only allow policies that have a model id in the list
                            foreach (Guid modelID in hidDeviceDriver.GetModelIDs())
                            {
                                if (modelIDs.All(x => x != modelID))
                                {
                                    hidDeviceDriver.RemoveDevice(modelID);
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            // Filtering failure is logged only; the layout is still built from the
                            // unfiltered driver.
                            _loggerService.Warn("Unable to filter device models for device driver " + SelectedControlDevice.DisplayName + ", " + exception.Message);
                        }
                    }

                    // The layout is parsed first so the option dictionary exists before the stored
                    // values are applied to it.
                    GetAndParseLayout(deviceDriver);
                    GetCurrentControlDeviceSettings(deviceDriver);
                }
                else
                {
                    _loggerService.Warn("Unable to load device driver for " + SelectedControlDevice.DisplayName);
                }
            }
            catch (Exception e)
            {
                _loggerService.Warn(e, "Unable to load device specific settings for " + SelectedControlDevice.DisplayName);
            }
            finally
            {
                if (deviceDriver != null)
                {
                    _marshalUtilities.ReleaseObject(deviceDriver);
                }
            }
        }

        /// <summary>
        /// The ControlFactory fills CustomControlSettings with the controls and
        /// CustomControlSettingValues with their values as the parser walks the layout. The
        /// advanced section is shown only when the driver returns a non-empty layout.
        /// </summary>
        private void GetAndParseLayout(IDeviceDriver deviceDriver)
        {
            var layoutDefinition = deviceDriver.GetLayoutDefinition();

            if (!(string.IsNullOrEmpty(layoutDefinition)))
            {
                var factory = new ControlFactory(CustomControlSettings, CustomControlSettingValues);

                _deviceSettingsParser.GetControlsForXml(layoutDefinition, factory);

                AdvancedControlOptionsVisible = true;
            }
            else
            {
                _loggerService.Warn("No interface definition found for " + SelectedControlDevice.DisplayName);
            }
        }

        /// <summary>
        /// Stored option values apply only when the selected driver is the one saved in the
        /// settings; for any other driver the values from the layout stay as they are.
        /// </summary>
        private void GetCurrentControlDeviceSettings(IDeviceDriver deviceDriver)
        {
            var controlDeviceSettings = _currentSettings.SelectedControlDevice;

            if (SelectedControlDevice.DriverID.ToString("B").ToUpper().Equals(controlDeviceSettings.ToUpper()))
            {
                IDictionaryWrapper settings = new DictionaryWrapper(_currentSettings.ControlDeviceSettings);
                IDictionaryWrapper updatedOptions = new DictionaryWrapper(CustomControlSettingValues);

                // The driver writes into updatedOptions, which wraps CustomControlSettingValues,
                // using the saved settings as input.
                deviceDriver.PopulateLayoutSettings(ref updatedOptions, settings);
            }
        }

        /// <summary>
        /// Creates a second driver instance for the selected control device, so it does not depend
        /// on the instance LoadControlDeviceSpecificSettings already released. A null selection
        /// writes nothing to deviceConfiguration.
        /// </summary>
        private void GetControlDeviceSpecificSettingsXml(IDeviceConfiguration deviceConfiguration)
        {
            IDeviceDriver deviceDriver = null;

            if (SelectedControlDevice == null)
            {
                return;
            }

            try
            {
                deviceDriver = _marshalUtilities.CreateFromCLSID<IDeviceDriver>(SelectedControlDevice.DriverID);

                if (deviceDriver != null)
                {
                    IDictionaryWrapper updatedOptions = new DictionaryWrapper(CustomControlSettingValues);
                    IDictionaryWrapper outputOptions = new DictionaryWrapper();

                    // The driver converts the edited values into outputOptions, and that result
                    // replaces the stored control settings in full.
                    deviceDriver.PopulateControlSettings(ref outputOptions, updatedOptions);

                    deviceConfiguration.ControlDeviceSettings = outputOptions.ToDictionary();
                }
                else
                {
                    _loggerService.Warn("Unable to load device driver for " + SelectedControlDevice.DisplayName);
                }
            }
            catch (Exception e)
            {
                _loggerService.Warn(e, "Unable to load device specific settings for " + SelectedControlDevice.DisplayName);
            }
            finally
            {
                if (deviceDriver != null)
                {
                    _marshalUtilities.ReleaseObject(deviceDriver);
                }
            }
        }

        /// <summary>
        /// Adds newly connected devices without duplicating them and selects one automatically only
        /// for a slot that is still empty, so an existing user choice is kept.
        /// </summary>
        private void OnDeviceConnected(DevicesDetectedEventArgs args)
        {
            if (args.Devices == null || !args.Devices.Any())
            {
                return;
            }

            _disableAutoScolling = true;
            AlwaysScrollToEnd = false;

            foreach (DeviceModel talraLioDevice in args.Devices)
            {
                if (talraLioDevice.IsRecordingDevice)
                {
                    AddRecordingDevice(talraLioDevice);
                }

                if (talraLioDevice.IsPlaybackDevice)
                {
                    AddPlaybackDevice(talraLioDevice);
                }

                if (talraLioDevice.IsControlDevice)
                {
                    if (!_availableControlDevices.ContainsKey(talraLioDevice.FriendlyName))
                    {
                        _availableControlDevices.Add(talraLioDevice.FriendlyName, talraLioDevice.ControlDevices);
                    }

                    // Rebuilt once for each connected control device so the new driver entries
                    // appear before a default is picked.
                    PopulateControlDevices();
                    // Picks the device's IsDefault entry only if no control device is selected
                    // yet.
                    SelectControlDevice(talraLioDevice);
                }
            }

            _disableAutoScolling = false;
        }

        /// <summary>
        /// Drops removed devices from the lists, matched by Id, and clears a selection that pointed
        /// at a removed device. Add* methods never insert a duplicate Id, which keeps
        /// SingleOrDefault to at most one match.
        /// </summary>
        private void OnDeviceRemoved(DeviceRemovedEventArgs args)
        {
            if (args.Devices == null || !args.Devices.Any())
            {
                return;
            }

            _disableAutoScolling = true;
            AlwaysScrollToEnd = false;

            foreach (DeviceModel removedDevice in args.Devices)
            {
                if (removedDevice.IsRecordingDevice)
                {
                    var device = RecordingDevices.SingleOrDefault(x => x.Id == removedDevice.Id);

                    if (device != null)
                    {
                        RecordingDevices.Remove(device);

                        if (_selectedRecordingDevice == device)
                        {
                            SelectedRecordingDevice = null;
                        }
                    }
                }

                if (removedDevice.IsPlaybackDevice)
                {
                    var device = PlaybackDevices.SingleOrDefault(x => x.Id == removedDevice.Id);

                    if (device != null)
                    {
                        PlaybackDevices.Remove(device);

                        if (_selectedPlaybackDevice == device)
                        {
                            SelectedPlaybackDevice = null;
                        }
                    }
                }

                if (removedDevice.IsAudioDevice)
                {
                    // A removed audio device with neither the recording nor the playback flag
                    // matches no list, so it is only logged.
                    if (!removedDevice.IsRecordingDevice && !removedDevice.IsPlaybackDevice)
                    {
                        _loggerService.Warn("The audio device " + removedDevice.FriendlyName + " has been removed but cannot determine audio type");
                    }
                }

                if (removedDevice.IsControlDevice)
                {
                    if (_availableControlDevices.ContainsKey(removedDevice.FriendlyName))
                    {
                        _availableControlDevices.Remove(removedDevice.FriendlyName);
                    }

                    PopulateControlDevices();

                    // If the removed device offered the selected driver, the selection is looked
                    // up again by DriverID. It stays selected when another connected device still
                    // offers that driver, and becomes null otherwise; both cases go through the
                    // setter and reload the options.
                    if (_selectedControlDevice != null && removedDevice.ControlDevices.Exists(x => x.DriverID == _selectedControlDevice.DriverID))
                    {
                        SelectControlDevice(_selectedControlDevice.DriverID);
                    }
                }
            }

            _disableAutoScolling = false;
        }

        private void AddRecordingDevice(DeviceModel recordingDevice)
        {
            // Duplicates by Id are ignored; the first new device fills an empty selection through
            // the setter, which marks the page as modified.
            if (RecordingDevices.All(x => x.Id != recordingDevice.Id))
            {
                RecordingDevices.Add(recordingDevice);

                if (SelectedRecordingDevice == null)
                {
                    SelectedRecordingDevice = recordingDevice;
                }
            }
        }

        private void AddPlaybackDevice(DeviceModel playbackDevice)
        {
            if (PlaybackDevices.All(x => x.Id != playbackDevice.Id))
            {
                PlaybackDevices.Add(playbackDevice);

                if (SelectedPlaybackDevice == null)
                {
                    SelectedPlaybackDevice = playbackDevice;
                }
            }
        }

        /// <summary>
        /// Used when a control device connects; it only acts while nothing is selected.
        /// </summary>
        private void SelectControlDevice(DeviceModel talraLioDevice)
        {
            if (SelectedControlDevice == null)
            {
                var controlDevice = talraLioDevice.ControlDevices.FirstOrDefault(x => x.IsDefault);

                if (controlDevice != null)
                {
                    SelectControlDevice(controlDevice.DriverID);
                }
            }
        }

        /// <summary>
        /// Goes through the SelectedControlDevice setter, so the options reload and the page is
        /// marked modified; if the driver is no longer listed, the selection becomes null.
        /// </summary>
        private void SelectControlDevice(Guid driverID)
        {
            SelectedControlDevice = ControlDevices.FirstOrDefault(x => x.DriverID == driverID);
        }

        /// <summary>
        /// Stops device events from reaching this view model once the settings view has closed.
        /// </summary>
        protected override void SettingsClosed()
        {
            base.SettingsClosed();
            EventAggregator.GetEvent<DeviceDetectedEvent>().Unsubscribe(OnDeviceConnected);
            EventAggregator.GetEvent<DeviceRemovedEvent>().Unsubscribe(OnDeviceRemoved);
        }

        /// <summary>
        /// Detaches the handler so later changes to the option values no longer flag the page as
        /// modified.
        /// </summary>
        protected override void Close(CancelEventArgs args)
        {
            _customControlSettingValues.CollectionChanged -= CollecionChanged;
        }

        #endregion // Instance Overrides
        /// <summary>
        /// The interface properties pass straight through to the properties inherited from the base
        /// class.
        /// </summary>
        double IRecorderSettingsAudioControlViewModel.RecordingVolume
        {
            get { return RecordingVolume; }
            set { RecordingVolume = value; }
        }

        double IRecorderSettingsAudioControlViewModel.PlaybackVolume
        {
            get { return PlaybackVolume; }
            set { PlaybackVolume = value; }
        }

        double IRecorderSettingsAudioControlViewModel.WindingSpeed
        {
            get { return WindingSpeed; }
            set { WindingSpeed = value; }
        }
    }
}
