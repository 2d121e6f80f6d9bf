/*
 * Base view model for four audio settings held as ratios between the device's minimum and maximum:
 * recording volume, playback volume, winding speed and playback speed. Values arrive from the
 * device configuration at construction, from native notifications through
 * ISettingsChangedCallback, and from LiveSettingsModifiedEvent raised by other instances. Each
 * setter raises a property change, asks the derived class whether the value is modified, and
 * republishes it unless _suppressEvents is set. Suppression is how updates from outside avoid
 * being broadcast again.
 */
using System.Linq.Expressions;
using TalraLio.Client.API;
using TalraLio.Client.Audio.Events;
using TalraLio.Client.Audio.Helpers;
using TalraLio.Client.Audio.Settings;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.ViewModel;
using TalraLio.Devices.Configuration;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Threading.Tasks;
using TalraLio.Devices.Configuration.Enum;
using TalraLio.Devices.Configuration.Model;
using TalraLio.Devices.Configuration.Services;

namespace TalraLio.Client.Audio.ViewModel
{
    public abstract class AudioSettingsViewModelBase : 
        SettingsViewModelBase,
        ISettingsChangedCallback
    {
        #region Construction

        /// <summary>
        /// Suppression wraps the initial load. Both subscriptions are made only after the loaded
        /// values are in the fields.
        /// </summary>
        protected AudioSettingsViewModelBase(
            IDeviceSettingsService deviceSettingsService,
            ISession session,
            IEventAggregator eventAggregator,
            ISettingsEventManager settingsEventManager,
            TaskScheduler taskScheduler) : base(eventAggregator)
        {
            DeviceSettingsService = deviceSettingsService;
            _loggerService = session.GetService<ILoggerService>();
            _settingsEventManager = settingsEventManager;
            _taskScheduler = taskScheduler;

            _suppressEvents = true;
            _currentSettings = DeviceSettingsService.RetrieveSettings();
            LoadAudioSpecificSettings();
            _suppressEvents = false;
            
            _settingsSubscriptionToken = _settingsEventManager.Subscribe(this);

            eventAggregator.GetEvent<LiveSettingsModifiedEvent>().Subscribe(OnSettingsChanged);
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// The instance ignores its own publications by reference. Other changes are applied under
        /// _updateLock with publishing suppressed, so the setter updates the value and Modified
        /// without rebroadcasting. Properties outside the four are ignored.
        /// </summary>
        private void OnSettingsChanged(LiveSettingsModifiedEventArgs args)
        {
            // Do not react to our own events
            if (args.Sender == this)
            {
                return;
            }

            lock (_updateLock)
            {
                _suppressEvents = true;
                switch (args.Property)
                {
                    case AudioProperty.PlaybackSpeed:
                        PlaybackSpeed = args.Value;
                        break;
                    case AudioProperty.PlaybackVolume:
                        PlaybackVolume = args.Value;
                        break;
                    case AudioProperty.RecordingVolume:
                        RecordingVolume = args.Value;
                        break;
                    case AudioProperty.WindingSpeed:
                        WindingSpeed = args.Value;
                        break;
                }
                _suppressEvents = false;
            }
        }

        #endregion

        #region ViewModel

        /// <summary>
        /// Writes the backing fields directly, bypassing the setters, so no property change,
        /// Modified update or publish happens.
        /// </summary>
        protected void LoadAudioSpecificSettings()
        {
            _recordingVolume = RatioCalculator.ToRatio(_currentSettings.RecordingVolumeMin, _currentSettings.RecordingVolumeMax, _currentSettings.RecordingVolume);
            _playbackVolume = RatioCalculator.ToRatio(_currentSettings.PlaybackVolumeMin, _currentSettings.PlaybackVolumeMax, _currentSettings.PlaybackVolume);
            _windingSpeed = RatioCalculator.ToRatio(_currentSettings.WindingSpeedMin, _currentSettings.WindingSpeedMax, _currentSettings.WindingSpeed);
            _playbackSpeed = RatioCalculator.ToRatio(_currentSettings.PlaybackSpeedMin, _currentSettings.PlaybackSpeedMax, _currentSettings.PlaybackSpeed);
        }

        /// <summary>
        /// Each of these four converts a raw device value with the same min and max fields as the
        /// initial load, then goes through the public setter.
        /// </summary>
        protected void OnRecordingVolumeUpdated(int volume)
        {
            RecordingVolume = RatioCalculator.ToRatio(_currentSettings.RecordingVolumeMin, _currentSettings.RecordingVolumeMax, volume);
        }

        protected void OnPlaybackVolumeUpdated(int volume)
        {
            PlaybackVolume = RatioCalculator.ToRatio(_currentSettings.PlaybackVolumeMin, _currentSettings.PlaybackVolumeMax, volume);
        }

        protected void OnPlaybackSpeedUpdated(int playbackSpeed)
        {
            PlaybackSpeed = RatioCalculator.ToRatio(_currentSettings.PlaybackSpeedMin, _currentSettings.PlaybackSpeedMax, playbackSpeed);
        }

        protected void OnWindingSpeedUpdated(int windingSpeed)
        {
            WindingSpeed = RatioCalculator.ToRatio(_currentSettings.WindingSpeedMin, _currentSettings.WindingSpeedMax, windingSpeed);
        }
        #endregion

        #region Public properties

        public double RecordingVolume
        {
            get { return _recordingVolume; }
            // The field is set first, so the change notification and IsModified see the new value;
            // publishing comes last and is skipped while suppressed.
            set
            {
                _recordingVolume = value;
                OnPropertyChanged(() => RecordingVolume);
                Modified = IsModified(AudioProperty.RecordingVolume);
                NotifyUpdate(AudioProperty.RecordingVolume, value);
            }
        }

        public double PlaybackVolume
        {
            get { return _playbackVolume; }
            set
            {
                _playbackVolume = value;
                OnPropertyChanged(() => PlaybackVolume);
                Modified = IsModified(AudioProperty.PlaybackVolume);
                NotifyUpdate(AudioProperty.PlaybackVolume, value);
            }
        }

        public double WindingSpeed
        {
            get { return _windingSpeed; }
            set
            {
                _windingSpeed = value;
                OnPropertyChanged(() => WindingSpeed);
                Modified = IsModified(AudioProperty.WindingSpeed);
                NotifyUpdate(AudioProperty.WindingSpeed, value);
            }
        }

        public double PlaybackSpeed
        {
            get { return _playbackSpeed; }
            set
            {
                _playbackSpeed = value;
                OnPropertyChanged(() => PlaybackSpeed);
                Modified = IsModified(AudioProperty.PlaybackSpeed);
                NotifyUpdate(AudioProperty.PlaybackSpeed, value);
            }
        }

        #endregion

        #region ISettingsChangedCallback implementation

        /// <summary>
        /// Called by Subscriber when a native configuration notification arrives. The raw int is
        /// converted under _updateLock with publishing suppressed, so a device change updates this
        /// instance and its Modified state without being rebroadcast. Notification types other than
        /// the four handled here are ignored.
        /// </summary>
        public void SettingsChangedCallback(InteractiveNotifications notificationType, int value)
        {
            lock (_updateLock)
            {
                _suppressEvents = true;
                switch (notificationType)
                {
                    case InteractiveNotifications.INTERACTIVE_RECORD_VOLUME_CHANGED:
                        OnRecordingVolumeUpdated(value);
                        break;
                    case InteractiveNotifications.INTERACTIVE_PLAY_VOLUME_CHANGED:
                        OnPlaybackVolumeUpdated(value);
                        break;
                    case InteractiveNotifications.INTERACTIVE_WIND_SPEED_CHANGED:
                        OnWindingSpeedUpdated(value);
                        break;
                    case InteractiveNotifications.INTERACTIVE_PLAY_SPEED_CHANGED:
                        OnPlaybackSpeedUpdated(value);
                        break;
                }

                _suppressEvents = false;
            }            
        }
        

        /// <summary>
        /// Only the native settings subscription is cancelled here.
        /// </summary>
        protected override void SettingsClosed()
        {
            _settingsSubscriptionToken.Cancel();
        }        

        #endregion

        protected   double                  _recordingVolume;
        protected   double                  _playbackVolume;
        protected   double                  _windingSpeed;
        protected   double                  _playbackSpeed;
        protected IDeviceConfiguration      _currentSettings;
        /// <summary>
        /// Set and cleared under _updateLock in the two external-update paths, and without the lock
        /// in the constructor; NotifyUpdate reads it.
        /// </summary>
        private     bool                    _suppressEvents;
        protected readonly    ISettingsSubscriptionToken _settingsSubscriptionToken;
        protected readonly    ISettingsEventManager _settingsEventManager;
        protected readonly    TaskScheduler _taskScheduler;
        protected readonly    IDeviceSettingsService DeviceSettingsService;
        protected readonly    ILoggerService _loggerService;
        private readonly object _updateLock = new object();
        /// <summary>
        /// Derived classes decide whether a property differs from its saved value; every setter
        /// stores the result in Modified.
        /// </summary>
        protected abstract bool IsModified(AudioProperty property);
        /// <summary>
        /// Publishes with this instance as sender, which lets this instance's OnSettingsChanged
        /// skip its own publication while other instances apply it.
        /// </summary>
        private void NotifyUpdate(AudioProperty property, double value)
        {
            if (!_suppressEvents)
            {
                EventAggregator.GetEvent<LiveSettingsModifiedEvent>().
                   Publish(new LiveSettingsModifiedEventArgs(this, property, value));
            }
        }        
    }    
}
