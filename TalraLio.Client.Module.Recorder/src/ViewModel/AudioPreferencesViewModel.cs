/*
 * View model for a non-modal audio preferences window that shows up to five sliders. Each slider
 * slot pairs an AudioSettingsType with a value shown as a ratio of that setting's min-to-max
 * range. After login, OnLoggedIn reads the device settings once, picks the setting for each slot
 * from the user's rights, and caches min, max and current values in _audioValues. Moving a slider
 * converts the ratio back to a device value and sends it through the configuration helper.
 * Notifications passed to SettingsChangedCallback refresh the cache and notify the matching slot.
 * AudioPreferencesEvent shows the window, and closing it only hides it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using TalraLio.Client.API;
using TalraLio.Client.Audio.Settings;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Devices.Interfaces;
using TalraLio.Client.Module.Recorder.Interfaces;
using TalraLio.Client.Module.Recorder.Model;
using TalraLio.Client.Module.Recorder.Properties;
using TalraLio.Client.Module.Recorder.View;
using TalraLio.Devices.Configuration.Enum;
using TalraLio.Devices.Configuration.Factories;
using TalraLio.Devices.Configuration.Model;
using TalraLio.Interop2;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using IServiceProvider = TalraLio.Client.API.IServiceProvider;

namespace TalraLio.Client.Module.Recorder.ViewModel
{
    public class AudioPreferencesViewModel : BindableBase, IAudioPreferencesViewModel, IViewActivator, ISettingsChangedCallback
    {
        /// <summary>
        /// Relative URI built from the view's full type name, which ShowDialog uses to open
        /// AudioPreferencesView.
        /// </summary>
        public static readonly Uri AudioPreferencesViewUri = new Uri(typeof(AudioPreferencesView).FullName, UriKind.Relative);

        private readonly ISession _session;
        private readonly IDeviceManager _deviceManager;
        private readonly IBHConfigurationHelper2 _configurationHelper;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Device settings read at the first login, which give each slot its initial current, min
        /// and max values.
        /// </summary>
        private IDeviceConfiguration _currentSettings;
        private DelegateCommand<CancelEventArgs> _closingCommand;
        /// <summary>
        /// Setting assigned to each of the five slider slots; SettingsValue1 to SettingsValue5 read
        /// and write through these.
        /// </summary>
        private AudioSettingsType _settingsType1;
        private AudioSettingsType _settingsType2;
        private AudioSettingsType _settingsType3;
        private AudioSettingsType _settingsType4;
        private AudioSettingsType _settingsType5;
        /// <summary>
        /// Set once the dialog has been created, so later show requests reuse the same window.
        /// </summary>
        private bool _initialised;
        /// <summary>
        /// Cache of min, max and current device values for each setting, filled only in OnLoggedIn;
        /// while it is empty, no login has been handled yet.
        /// </summary>
        private readonly Dictionary<AudioSettingsType, AudioValues> _audioValues;

        /// <summary>
        /// Raised when a show request arrives while the window is already visible.
        /// </summary>
        public event Func<bool> RequestActivate;

        public AudioPreferencesViewModel(ISession session,
                                         IDeviceManager deviceManager,
                                         ISettingsEventManager settingsEventManager,
                                         IConfigurationHelperFactory configurationHelperFactory,
                                         IDialogService dialogService,
                                         IThreadOptionProvider threadOptionProvider, 
            IEventAggregator eventAggregator)
        {
            // Every dependency is required. The constructor creates the helper once from the
            // factory and subscribes to the events, so the instance reacts to login and show
            // requests before any view binds to it.
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            if (deviceManager == null)
            {
                throw new ArgumentNullException("deviceManager");
            }
            if (settingsEventManager == null)
            {
                throw new ArgumentNullException("settingsEventManager");
            }
            if (configurationHelperFactory == null)
            {
                throw new ArgumentNullException("configurationHelperFactory");
            }
            if (dialogService == null)
            {
                throw new ArgumentNullException("dialogService");
            }
            if (threadOptionProvider == null)
            {
                throw new ArgumentNullException("threadOptionProvider");
            }
            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }

            _session = session;
            _deviceManager = deviceManager;
            _dialogService = dialogService;
            _configurationHelper = configurationHelperFactory.Create();
            _audioValues = new Dictionary<AudioSettingsType, AudioValues>();

            eventAggregator.GetEvent<LoggedInEvent>().Subscribe(OnLoggedIn);

            // Show requests are delivered on the thread option the provider gives for the user
            // interface, because the handler opens a dialog and changes bound properties.
            eventAggregator.GetEvent<AudioPreferencesEvent>().Subscribe(OnShowAudioPreferences, threadOptionProvider.UserInterface);

            // Registers this object, which implements ISettingsChangedCallback, with the settings
            // event manager.
            settingsEventManager.Subscribe(this);
        }

        /// <summary>
        /// Bound visibility of the window: OnShowAudioPreferences sets it true and OnClosing sets
        /// it false.
        /// </summary>
        private bool _visible;
        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                OnPropertyChanged(() => Visible);
            }
        }
        
        public ICommand ClosingCommand
        {
            // Created on first read and then reused, so the view always binds the same command
            // instance.
            get { return _closingCommand ?? (_closingCommand = new DelegateCommand<CancelEventArgs>(OnClosing)); }
        }

        public AudioSettingsType SettingsType1
        {
            get { return _settingsType1; }
            set { SetProperty(ref _settingsType1, value); }
        }

        public AudioSettingsType SettingsType2
        {
            get { return _settingsType2; }
            set { SetProperty(ref _settingsType2, value); }
        }

        public AudioSettingsType SettingsType3
        {
            get { return _settingsType3; }
            set { SetProperty(ref _settingsType3, value); }
        }

        public AudioSettingsType SettingsType4
        {
            get { return _settingsType4; }
            set { SetProperty(ref _settingsType4, value); }
        }

        public AudioSettingsType SettingsType5
        {
            get { return _settingsType5; }
            set { SetProperty(ref _settingsType5, value); }
        }


        /// <summary>
        /// Slider value for slot 1 as a ratio of the setting's range. The setter hands the ratio to
        /// InteractiveUpdate and does not change the cache itself.
        /// </summary>
        public double SettingsValue1
        {
            get { return GetSettingValue(SettingsType1); }
            set { InteractiveUpdate(SettingsType1, value); }
        }

        public double SettingsValue2
        {
            get { return GetSettingValue(SettingsType2); }
            set { InteractiveUpdate(SettingsType2, value); }
        }

        public double SettingsValue3
        {
            get { return GetSettingValue(SettingsType3); }
            set { InteractiveUpdate(SettingsType3, value); }
        }

        public double SettingsValue4
        {
            get { return GetSettingValue(SettingsType4); }
            set { InteractiveUpdate(SettingsType4, value); }
        }

        public double SettingsValue5
        {
            get { return GetSettingValue(SettingsType5); }
            set { InteractiveUpdate(SettingsType5, value); }
        }

        private double GetSettingValue(AudioSettingsType settingsType)
        {
            // Reading a slider before OnLoggedIn has filled the cache, or for a slot whose setting
            // was never added, ends here with an exception naming the type.
            if (!_audioValues.ContainsKey(settingsType))
            {
                throw new KeyNotFoundException(string.Format("The type {0} was not found in the collection", settingsType));
            }

            var settingValues = _audioValues[settingsType];

            // The cached current value is turned into a slider ratio from the same min and max
            // that InteractiveUpdate uses for the reverse conversion.
            return RatioCalculator.ToRatio(settingValues.MinValue, 
                                           settingValues.MaxValue, 
                                           settingValues.CurrentValue);
        }

        private void OnLoggedIn(LoggedInEventArgs args)
        {
            // Only the first login fills the cache; a later LoggedInEvent finds entries and leaves
            // the slots and values as they were.
            if (_audioValues.Count == 0)
            {
                _currentSettings = _deviceManager.RetrieveSettings();
                // Both rights come from the session's user right service, and together they decide
                // the slot layout.
                var isFeeEarner = _session.GetService<TalraLio.Client.API.Services.Interfaces.IUserRightService>().UserHasRight(NetCommon.PelriRo.GroupMembershipRights.FeeEarners);
                var isSecretary = _session.GetService<TalraLio.Client.API.Services.Interfaces.IUserRightService>().UserHasRight(NetCommon.PelriRo.GroupMembershipRights.Secretaries);
                // Fee earners and secretaries get recording volume and playback volume in slots 1
                // and 2; any other user gets playback volume and playback speed instead.
                if (isFeeEarner || isSecretary)
                {
                    SettingsType1 = AudioSettingsType.RecordingVolume;
                    SettingsType2 = AudioSettingsType.PlaybackVolume;
                    _audioValues.Add(SettingsType1, new AudioValues { CurrentValue = _currentSettings.RecordingVolume, MinValue = _currentSettings.RecordingVolumeMin, MaxValue = _currentSettings.RecordingVolumeMax });
                    _audioValues.Add(SettingsType2, new AudioValues { CurrentValue = _currentSettings.PlaybackVolume, MinValue = _currentSettings.PlaybackVolumeMin, MaxValue = _currentSettings.PlaybackVolumeMax});
                }
                else
                {
                    SettingsType1 = AudioSettingsType.PlaybackVolume;
                    SettingsType2 = AudioSettingsType.PlaybackSpeed;
                    _audioValues.Add(SettingsType1, new AudioValues { CurrentValue = _currentSettings.PlaybackVolume, MinValue = _currentSettings.PlaybackVolumeMin, MaxValue = _currentSettings.PlaybackVolumeMax });
                    _audioValues.Add(SettingsType2, new AudioValues { CurrentValue = _currentSettings.PlaybackSpeed, MinValue = _currentSettings.PlaybackSpeedMin, MaxValue = _currentSettings.PlaybackSpeedMax });
                }

                // Slot 3 is filled only for secretaries. A secretary always takes the first branch
                // above, so PlaybackSpeed is never added twice.
                if (isSecretary)
                {
                    SettingsType3 = AudioSettingsType.PlaybackSpeed;
                    _audioValues.Add(SettingsType3, new AudioValues { CurrentValue = _currentSettings.PlaybackSpeed, MinValue = _currentSettings.PlaybackSpeedMin, MaxValue = _currentSettings.PlaybackSpeedMax });
                }

                // Winding speed and tone fill slots 4 and 5 for every user.
                SettingsType4 = AudioSettingsType.WindingSpeed;
                SettingsType5 = AudioSettingsType.Tone;

                _audioValues.Add(SettingsType4, new AudioValues { CurrentValue = _currentSettings.WindingSpeed, MinValue = _currentSettings.WindingSpeedMin, MaxValue = _currentSettings.WindingSpeedMax });
                _audioValues.Add(SettingsType5, new AudioValues { CurrentValue = _currentSettings.Tone, MinValue = _currentSettings.ToneMin, MaxValue = _currentSettings.ToneMax });
            }
        }


        private void OnShowAudioPreferences(bool showWindow)
        {
            // The dialog service opens the dialog only on the first request: non-modal, top-most,
            // fixed size, centred and kept out of the taskbar.
            if (!_initialised)
            {
                var properties = new DialogServiceProperties
                {
                    Title = Resources.AudioPreferences,
                    IsModal = false,
                    TopMost = true,
                    AllowResize = false,
                    Position = DialogServicePositioning.CentreOnScreen,
                    ShowInTaskbar = false
                };
                _dialogService.ShowDialog(AudioPreferencesViewUri, properties);
                _initialised = true;
            }

            // An already visible window is asked to activate, while a hidden one is shown again
            // through the bound Visible property.
            if (Visible)
            {
                RequestActivate?.Invoke();
            }
            else
            {
                Visible = true;
            }
        }
        private void OnClosing(CancelEventArgs eventArgs)
        {
            // Cancelling the close keeps the window alive and only hides it, which is why
            // _initialised never resets and later requests only toggle Visible.
            eventArgs.Cancel = true;
            Visible = false;
        }

        public void SettingsChangedCallback(InteractiveNotifications notificationType, int value)
        {
            // Maps each device notification to its setting type; other notification types are
            // ignored.
            switch (notificationType)
            {
                case InteractiveNotifications.RecordingVolume:
                    UpdateControls(AudioSettingsType.RecordingVolume, value);
                    break;
                case InteractiveNotifications.PlaybackVolume:
                    UpdateControls(AudioSettingsType.PlaybackVolume, value);
                    break;
                case InteractiveNotifications.WindingSpeed:
                    UpdateControls(AudioSettingsType.WindingSpeed, value);
                    break;
                case InteractiveNotifications.PlaybackSpeed:
                    UpdateControls(AudioSettingsType.PlaybackSpeed, value);
                    break;
                case InteractiveNotifications.Tone:
                    UpdateControls(AudioSettingsType.Tone, value);
                    break;
            }
        }

        private void InteractiveUpdate(AudioSettingsType settingsType, double ratio)
        {
            SettingsOptions? optionToUpdate = null;
            var audioValues = _audioValues[settingsType];
            // Converts the slider ratio back to a device value using the cached min and max; the
            // indexer above throws if the setting was never loaded.
            var newValue = RatioCalculator.FromRatio(audioValues.MinValue, audioValues.MaxValue, ratio);

            // No update is sent when the converted value equals the cached one.
            if (newValue != audioValues.CurrentValue)
            {
                switch (settingsType)
                {
                    case AudioSettingsType.RecordingVolume:
                        optionToUpdate = SettingsOptions.RecordingVolume;
                        break;
                    case AudioSettingsType.PlaybackVolume:
                        optionToUpdate = SettingsOptions.PlaybackVolume;
                        break;
                    case AudioSettingsType.PlaybackSpeed:
                        optionToUpdate = SettingsOptions.PlaybackSpeed;
                        break;
                    case AudioSettingsType.WindingSpeed:
                        optionToUpdate = SettingsOptions.WindingSpeed;
                        break;
                    case AudioSettingsType.Tone:
                        optionToUpdate = SettingsOptions.Tone;
                        break;
                }
                if (optionToUpdate != null)
                {
                    // The option enum is passed to the helper as its unsigned integer value. The
                    // cached CurrentValue does not change here; it changes only in UpdateControls,
                    // after a notification.
                    _configurationHelper.InteractiveUpdate((uint)optionToUpdate, newValue);
                }
            }
        }

        private void UpdateControls(AudioSettingsType settingsType, int value)
        {
            // Notifications for settings that are not shown to this user are dropped.
            if (!_audioValues.ContainsKey(settingsType))
            {
                return;
            }

            // Only a real change updates the cache and raises a notification. The else-if chain
            // notifies only the first slot whose type matches, so that slider reads its ratio
            // again.
            if (_audioValues[settingsType].CurrentValue != value)
            {
                _audioValues[settingsType].CurrentValue = value;

                if (settingsType == SettingsType1)
                {
                    OnPropertyChanged(() => SettingsValue1);
                }
                else if (settingsType == SettingsType2)
                {
                    OnPropertyChanged(() => SettingsValue2);
                }
                else if (settingsType == SettingsType3)
                {
                    OnPropertyChanged(() => SettingsValue3);
                }
                else if (settingsType == SettingsType4)
                {
                    OnPropertyChanged(() => SettingsValue4);
                }
                else if (settingsType == SettingsType5)
                {
                    OnPropertyChanged(() => SettingsValue5);
                }
            }
        }
    }
}
