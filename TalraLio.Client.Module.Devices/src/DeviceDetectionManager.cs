/*
 * Decides when to show the device selection dialog as devices are detected, and shows the same
 * dialog when the recorder reports a missing audio device. Event subscriptions set three flags
 * (settings open, recorder or dictation task open, dialog already open), and any one of them being
 * set suppresses the detection check. ShouldShowDeviceSelectionWindow compares the connected
 * devices with the stored device and portable-device selections and with the user's rights. When
 * the dialog is needed, it is queued on the application dispatcher, and the detecting thread then
 * blocks on an auto-reset wait event. The device manager is initialised when the login event
 * arrives.
 */
namespace TalraLio.Client.Module.Devices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TalraLio.Client.API;
    using TalraLio.Client.API.Common.Events;
    using TalraLio.Client.API.Services.Interfaces;
    using TalraLio.Client.Audio;
    using TalraLio.Client.Audio.Events;
    using TalraLio.Client.Common.Infrastructure.Events;
    using TalraLio.Client.Common.Infrastructure.Helpers;
    using TalraLio.Client.Common.Infrastructure.Interaction;
    using TalraLio.Client.Common.Infrastructure.Presentation;
    using TalraLio.Client.Devices;
    using TalraLio.Client.Devices.Events;
    using TalraLio.Client.Devices.Interfaces;
    using TalraLio.Client.Devices.Models;
    using TalraLio.Client.Infrastructure.Events;
    using TalraLio.Client.Module.Devices.Helpers;
    using TalraLio.Client.Module.Devices.View;
    using TalraLio.Devices.Configuration.Model;
    using TalraLio.Devices.Configuration.Services;
    using Microsoft.Practices.Prism.PubSubEvents;
    using NetCommon;

    public class DeviceDetectionManager : IDeviceDetectionManager
    {
        /// <summary>
        /// Relative URI built from the view's full type name; both dialog paths pass it to the
        /// dialog service.
        /// </summary>
        public static readonly Uri DeviceSelectionViewUri = new Uri(typeof(DeviceSelectionView).FullName, UriKind.Relative);
        private readonly IEventAggregator _eventAggregator;
        private readonly IThreadOptionProvider _threadOptionProvider;
        private readonly IDialogService _dialogService;
        private readonly IDialogServicePropertiesFactory _dialogServicePropertiesFactory;
        /// <summary>
        /// Created on first read of DialogServiceProperties and reused for every detection dialog
        /// after that.
        /// </summary>
        private DialogServiceProperties _dialogServiceProperties;
        private readonly INavigationParametersFactory _navigationParametersFactory;
        private readonly IApplicationDispatcherWrapper _applicationDispatcherWrapper;
        private readonly IUserSettingsService _userSettingsService;
        private readonly IDeviceManager _deviceManager;
        private bool _isSettingsOpen;
        private bool _isRecorderOpen;
        private bool _isDeviceDetectionWindowOpen;
        private readonly IPortableDeviceSettingsService _portableDeviceSettingsService;
        /// <summary>
        /// Taken once from the provider in the constructor, so every detection waits on this same
        /// instance.
        /// </summary>
        private readonly IAutoResetWaitEvent _autoResetWaitEvent;
        private readonly IUserRightService _userRightsService;

        public DeviceDetectionManager(
            ISession session,
            IEventAggregator eventAggregator,
            IDeviceManager deviceManager,
            IThreadOptionProvider threadOptionProvider,
            IDialogService dialogService,
            IDialogServicePropertiesFactory dialogServicePropertiesFactory,
            INavigationParametersFactory navigationParametersFactory,
            IApplicationDispatcherWrapper applicationDispatcherWrapper,
            IPortableDeviceSettingsService portableDeviceSettingsService,
            IWaitEventProvider waitEventProvider)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }

            if (deviceManager == null)
            {
                throw new ArgumentNullException("deviceManager");
            }

            if (threadOptionProvider == null)
            {
                throw new ArgumentNullException("threadOptionProvider");
            }

            if (dialogService == null)
            {
                throw new ArgumentNullException("dialogService");
            }

            if (dialogServicePropertiesFactory == null)
            {
                throw new ArgumentNullException("dialogServicePropertiesFactory");
            }

            if (navigationParametersFactory == null)
            {
                throw new ArgumentNullException("navigationParametersFactory");
            }

            if (applicationDispatcherWrapper == null)
            {
                throw new ArgumentNullException("applicationDispatcherWrapper");
            }

            if (portableDeviceSettingsService == null)
            {
                throw new ArgumentNullException("portableDeviceSettingsService");
            }

            if (waitEventProvider == null)
            {
                throw new ArgumentNullException("waitEventProvider");
            }

            _eventAggregator = eventAggregator;
            _deviceManager = deviceManager;
            _threadOptionProvider = threadOptionProvider;
            _dialogService = dialogService;
            _dialogServicePropertiesFactory = dialogServicePropertiesFactory;
            _navigationParametersFactory = navigationParametersFactory;
            _applicationDispatcherWrapper = applicationDispatcherWrapper;
            _userSettingsService = session.GetService<IUserSettingsService>();
            _userRightsService = session.GetService<IUserRightService>();
            _portableDeviceSettingsService = portableDeviceSettingsService;
            _autoResetWaitEvent = waitEventProvider.GetAutoResetWaitEvent();

            // Subscribed here rather than in Initialise, so the device manager is initialised on
            // login even if Initialise has not yet run.
            _eventAggregator.GetEvent<LoggedInEvent>().Subscribe(OnLoggedIn, threadOptionProvider.UserInterface);
        }

        public void Initialise()
        {
            _eventAggregator.GetEvent<SettingsOpenedEvent>().Subscribe(OnSettingsOpened, _threadOptionProvider.Background);
            _eventAggregator.GetEvent<SettingsClosedEvent>().Subscribe(OnSettingsClosed, _threadOptionProvider.Background);
            _eventAggregator.GetEvent<RecorderOpenedEvent>().Subscribe(OnRecorderOpened, _threadOptionProvider.Background);
            _eventAggregator.GetEvent<RecorderClosedEvent>().Subscribe(OnRecorderClosed, _threadOptionProvider.Background);
            // OnDevicesDetected blocks on the wait event. Under this thread option, that hold
            // falls on the thread that published the detection.
            _eventAggregator.GetEvent<DeviceDetectedEvent>().Subscribe(OnDevicesDetected, _threadOptionProvider.Publisher);
            // Only the errors the recorder publishes (a missing recording or playback device the
            // user has confirmed) show the dialog. The subscription keeps a strong reference to
            // this handler.
            _eventAggregator.GetEvent<AudioErrorEvent>().Subscribe(
                OnAudioError,
                _threadOptionProvider.UserInterface,
                true,
                x => x == AudioError.NoRecordingDevice || x == AudioError.NoPlaybackDevice);

            _eventAggregator.GetEvent<DeviceRemovedEvent>().Subscribe(OnDeviceRemoved, _threadOptionProvider.Publisher);
            // Only dictation tasks set the recorder flag. The filter passes any other task type's
            // open event through without a call.
            _eventAggregator.GetEvent<TaskOpenedEvent>().Subscribe(
                OnTaskOpened,
                _threadOptionProvider.Background,
                true,
                x => x.TaskType == TaskType.Dictation);
            // This subscription has no filter, so closing a task of any type clears the recorder
            // flag.
            _eventAggregator.GetEvent<TaskClosedEvent>().Subscribe(OnTaskClosed, _threadOptionProvider.Background);
        }

        private void OnSettingsOpened(SettingsOpenedEventArgs args)
        {
            _isSettingsOpen = true;
        }

        private void OnSettingsClosed(SettingsClosedEventArgs args)
        {
            _isSettingsOpen = false;
        }

        /// <summary>
        /// The recorder and dictation-task handlers share one flag, and the last event wins. For
        /// example, recorder opened followed by any task closed leaves the flag false while the
        /// recorder is still open.
        /// </summary>
        private void OnRecorderOpened(RecorderOpenedEventArgs args)
        {
            _isRecorderOpen = args.Opened;
        }

        private void OnTaskOpened(TaskOpenedEventArgs args)
        {
            _isRecorderOpen = args.Opened;
        }

        private void OnTaskClosed(TaskClosedEventArgs args)
        {
            _isRecorderOpen = false;
        }

        private void OnRecorderClosed(RecorderClosedEventArgs args)
        {
            _isRecorderOpen = false;
        }

        /// <summary>
        /// Returns without doing anything while settings, the recorder or a selection dialog is
        /// open, so detections arriving then are dropped rather than queued.
        /// </summary>
        private void OnDevicesDetected(DevicesDetectedEventArgs args)
        {
            if (!_isDeviceDetectionWindowOpen && !_isSettingsOpen && !_isRecorderOpen)
            {
                // Only connected devices drive the decision, but the dialog is given the full
                // detected list, disconnected devices included.
                var connectedDevices = args.Devices.Where(x => x.Connected).ToList();

                if (ShouldShowDeviceSelectionWindow(connectedDevices))
                {
                    // Set before the dialog is queued, so detections that arrive while the
                    // dispatcher has not yet run it are ignored.
                    _isDeviceDetectionWindowOpen = true;
                    
                    _applicationDispatcherWrapper.BeginInvoke(() =>
                    {
                        _dialogService.ShowDialog(DeviceSelectionViewUri, DialogServiceProperties, _navigationParametersFactory.CreateDeviceParameters(args.Devices));
                        // Cleared only once ShowDialog returns, so detections stay suppressed for
                        // as long as that call runs.
                        _isDeviceDetectionWindowOpen = false;
                    });

                    //this is basically a lock to stop recorder control's on device detected kicking in
                    _autoResetWaitEvent.WaitOne();
                }
            }
        }

        /// <summary>
        /// The checks run in order, and the first match decides. A supported connected device is
        /// required, and the local opt-out setting wins next. A new portable device counts next,
        /// but only with portable rights. After that comes any recording (needs FileNew), playback
        /// or control device when that kind has no stored selection. With portable rights, a
        /// connected sync device then ends the check with false. Otherwise the result depends on
        /// whether a connected device differs from the stored selection.
        /// </summary>
        private bool ShouldShowDeviceSelectionWindow(IList<DeviceModel> connectedDevices)
        {
            if (!connectedDevices.Any(x => x.IsSupported)) 
            {
                return false;
            }

            if (_userSettingsService.GetLocalSetting<bool>(Constants.UserSettingKeys.StopAutomaticDeviceDetection))
            {
                return false;
            }

            var hasPortableDeviceRights = UserHasPortableDeviceRights();

            if (hasPortableDeviceRights && NewPortableDevice(connectedDevices))
            {
                return true;
            }

            // Device settings are read only here, after the cheaper checks above have had a chance
            // to return.
            var deviceSettings = _deviceManager.RetrieveSettings();

            if (_userRightsService.UserHasRight(PelriRo.UserRights.FileNew))
            {
                if (connectedDevices.Any(x => x.IsRecordingDevice)
                    && string.IsNullOrEmpty(deviceSettings.SelectedRecordingDevice))
                {
                    return true;
                }
            }

            if (connectedDevices.Any(x => x.IsPlaybackDevice)
                && string.IsNullOrEmpty(deviceSettings.SelectedPlaybackDevice))
            {
                return true;
            }

            if (connectedDevices.Any(x => x.IsControlDevice)
                && string.IsNullOrEmpty(deviceSettings.SelectedControlDevice))
            {
                return true;
            }

            // This early false only applies when no earlier rule matched. It skips the name
            // comparisons below whenever a sync device is connected.
            if (hasPortableDeviceRights)
            {
                if (connectedDevices.Any(x => x.IsSyncDevice))
                {
                    return false;
                }
            }

            // Example: the stored playback device is "A" and a connected playback device is "B".
            // NewPlaybackDevice returns true, so the dialog is shown.
            return NewPlaybackDevice(connectedDevices, deviceSettings) 
                   || NewRecordingDevice(connectedDevices, deviceSettings)
                   || NewControlDevice(connectedDevices, deviceSettings);
        }

        /// <summary>
        /// True when UserHasSubsetOfRights accepts this list of import and on-behalf-of rights.
        /// Both the portable-device rule and the sync-device rule depend on it.
        /// </summary>
        private bool UserHasPortableDeviceRights()
        {
            return _userRightsService.UserHasSubsetOfRights(
                new List<Guid>
                {
                    PelriRo.UserRights.FileImport,
                    PelriRo.UserRights.SubmitOnBehalfOf,
                    PelriRo.UserRights.ImportVoiceTasksOnBehalfOfAnyUser
                });
        }

        private bool NewRecordingDevice(IEnumerable<DeviceModel> devices, IDeviceConfiguration deviceSettings)
        {
            // Checked again here, so a user without FileNew never gets the dialog for a recording
            // device alone.
            if (_userRightsService.UserHasRight(PelriRo.UserRights.FileNew))
            {
                return devices.Where(x => x.IsRecordingDevice).Any(x => x.FriendlyName != deviceSettings.SelectedRecordingDevice);
            }

            return false;
        }

        /// <summary>
        /// Compares friendly names exactly. A device is new when its name differs from the stored
        /// selection, and any one differing playback device is enough.
        /// </summary>
        private static bool NewPlaybackDevice(IEnumerable<DeviceModel> devices, IDeviceConfiguration deviceSettings)
        {
            return devices.Where(x => x.IsPlaybackDevice).Any(x => x.FriendlyName != deviceSettings.SelectedPlaybackDevice);
        }

        /// <summary>
        /// First, a control model counts as new when none of its control devices has a driver ID
        /// that matches the stored selection in braced GUID form. A model with an empty
        /// ControlDevices list counts as new, because All on an empty sequence is true.
        /// </summary>
        private bool NewControlDevice(IEnumerable<DeviceModel> devices, IDeviceConfiguration deviceSettings)
        {
            var controlDevices = devices.Where(x => x.IsControlDevice).ToList();

            if (controlDevices.Any(x => x.ControlDevices.All(d => d.DriverID.ToString("B") != deviceSettings.SelectedControlDevice)))
            {
                return true;
            }

            // The stored selection can be the shared HID ID rather than one device's own ID. In
            // that case the specific HID device is looked up and matched against each control
            // device's Settings instead.
            if (deviceSettings.SelectedControlDevice == DeviceManager.HIDControlDeviceID.ToString("B"))
            {
                var hidDevice = _deviceManager.GetHIDSpecificDevice(deviceSettings);

                // A null result from GetHIDSpecificDevice means there is nothing to compare, so
                // this rule does not fire.
                if (hidDevice != null
                    && controlDevices.Any(x => x.ControlDevices.All(z => !z.Settings.Contains(hidDevice.ToString()))))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns early when no sync device is connected, so the portable settings are not read.
        /// </summary>
        private bool NewPortableDevice(IList<DeviceModel> devices)
        {
            if (!devices.Any(x => x.IsSyncDevice))
            {
                return false;
            }

            var portableDeviceSettings = _portableDeviceSettingsService.RetrieveSettings();
            
            // True when any connected sync device has a driver different from the stored portable
            // device ID.
            return devices.
                Where(x => x.IsSyncDevice).
                Any(x => x.SyncDriver != portableDeviceSettings.SelectedDeviceId);
        }

        /// <summary>
        /// Runs on the UI thread and shows the dialog directly. It uses fresh properties with
        /// ActivateOwner turned off instead of the shared cached ones.
        /// </summary>
        private void OnAudioError(AudioError audioError)
        {
            var properties = _dialogServicePropertiesFactory.Create();
            properties.ActivateOwner = false;

            // Setting the flag around ShowDialog makes OnDevicesDetected ignore detections until
            // the call returns.
            _isDeviceDetectionWindowOpen = true;
            _dialogService.ShowDialog(DeviceSelectionViewUri, properties, _navigationParametersFactory.CreateAudioErrorParameters());
            _isDeviceDetectionWindowOpen = false;
        }

        private void OnLoggedIn(LoggedInEventArgs args)
        {
            _deviceManager.Initialise();
        }

        /// <summary>
        /// Lazy and created only once, so a change made to these properties carries over to every
        /// later detection dialog.
        /// </summary>
        private DialogServiceProperties DialogServiceProperties
        {
            get { return _dialogServiceProperties ?? (_dialogServiceProperties = _dialogServicePropertiesFactory.Create()); }
        }

        private void OnDeviceRemoved(DeviceRemovedEventArgs args)
        {
        }
    }
}
