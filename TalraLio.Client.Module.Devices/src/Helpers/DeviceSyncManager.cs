namespace TalraLio.Client.Module.Devices.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using TalraLio.Client.API;
    using TalraLio.Client.API.Services.Interfaces;
    using TalraLio.Client.Audio.Helpers;
    using TalraLio.Client.Common.Infrastructure;
    using TalraLio.Client.Common.Infrastructure.Events;
    using TalraLio.Client.Common.Infrastructure.Helpers;
    using TalraLio.Client.Common.Infrastructure.Interaction;
    using TalraLio.Client.Common.Infrastructure.Interaction.Models;
    using TalraLio.Client.Common.Infrastructure.Presentation;
    using TalraLio.Client.Devices;
    using TalraLio.Client.Devices.Events;
    using TalraLio.Client.Infrastructure.Events;
    using TalraLio.Client.Module.Devices.Helpers.Handlers;
    using TalraLio.Client.Module.Devices.Model;
    using TalraLio.Common.Devices;
    using TalraLio.Devices.Configuration.Model;
    using TalraLio.Devices.Configuration.Services;
    using TalraLio.Devices.Detection;
    using TalraLio.NetCommon;
    using TalraLio.Services.Common;
    using Microsoft.Practices.Prism.PubSubEvents;

    /// <summary>
    /// Acts as a management layer for all the Device Sync capabilities
    /// </summary>
    public class DeviceSyncManager : IDeviceSyncManager
    {
        /// <summary>
        /// The session object
        /// </summary>
        private readonly ISession _session;

        /// <summary>
        /// The lock object
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// The event aggregator
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// The application dispatcher
        /// </summary>
        private readonly IApplicationDispatcherWrapper _applicationDispatcher;

        /// <summary>
        /// The device sync factory instance.
        /// </summary>
        private readonly IDeviceSyncFactory _deviceSyncFactory;

        /// <summary>
        /// Null until a device is loaded; replaced only inside dispatcher calls in LoadDeviceSync
        /// and CloseDeviceSync, so the device object is always created, opened and closed on the
        /// dispatcher thread.
        /// </summary>
        private IDeviceSync _deviceSync;

        /// <summary>
        /// The logger instance.
        /// </summary>
        private readonly ILoggerService _logger;

        /// <summary>
        /// The user right service instance.
        /// </summary>
        private readonly IUserRightService _userRightService;

        /// <summary>
        /// The user service instance.
        /// </summary>
        private readonly IUserService _userService;

        /// <summary>
        /// The device settings service instance.
        /// </summary>
        private readonly IPortableDeviceSettingsService _settingsService;

        /// <summary>
        /// The sync handler factory instance.
        /// </summary>
        private readonly ISyncHandlerFactory _syncHandlerFactory;

        /// <summary>
        /// The active sync handler instance.
        /// </summary>
        private ISyncHandler _syncHandler;

        /// <summary>
        /// Set while the sync settings dialog is open; while true, new dictations are parked in
        /// _doSync instead of imported.
        /// </summary>
        private bool _isSettingsOpen;

        /// <summary>
        /// Set by the recorder events; an open recorder holds back imports the same way as open
        /// settings.
        /// </summary>
        private bool _recorderOpen;

        /// <summary>
        /// True while the core has disabled file import; only checked when new dictations arrive,
        /// so a sync parked while disabled runs once import is re-enabled.
        /// </summary>
        private bool _deviceSyncDisabled;

        /// <summary>
        /// Rights changes before login are ignored, because the first load happens in OnLoggedIn.
        /// </summary>
        private bool _isLoggedIn;

        /// <summary>
        /// The action that may be invoked if a sync prompt is required.
        /// </summary>
        private Action _doSync;

        /// <summary>
        /// The device settings.
        /// </summary>
        private IPortableDeviceConfiguration _configuration;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceSyncManager"/>.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator of the current application.</param>
        /// <param name="threadOptionProvider">The thread option provider.</param>
        /// <param name="dispatcher">The dispatcher instance for the current application.</param>
        /// <param name="deviceSyncFactory">The device sync factory instance.</param>
        /// <param name="session">The session instance for the current application.</param>
        /// <param name="settingsService">
        /// The device settings service instance for the current application.
        /// </param>
        public DeviceSyncManager(
            IEventAggregator eventAggregator,
            IThreadOptionProvider threadOptionProvider,
            IApplicationDispatcherWrapper dispatcher,
            IDeviceSyncFactory deviceSyncFactory,
            ISession session,
            IPortableDeviceSettingsService settingsService,
            ISyncHandlerFactory syncHandlerFactory)
        {
            this._eventAggregator = eventAggregator;
            this._applicationDispatcher = dispatcher;
            this._deviceSyncFactory = deviceSyncFactory;
            // The logger, rights and user services come from the session rather than from the
            // constructor, so the session must already hold them when this manager is built.
            this._logger = session.GetService<ILoggerService>();

            this._userRightService = session.GetService<IUserRightService>();
            // Subscribed before any login, which is why the handler checks _isLoggedIn first.
            this._userRightService.RightsModified += this.UserRightService_RightsModified;

            this._settingsService = settingsService;
            this._userService = session.GetService<IUserService>();

            this._session = session; 

            this._syncHandlerFactory = syncHandlerFactory;

            // Loading of the device sync object begins only once the user logs in successfully.
            this._eventAggregator.GetEvent<LoggedInEvent>()
                .Subscribe(this.OnLoggedIn, threadOptionProvider.Background);

            // Close device sync prior to shut down
            this._eventAggregator.GetEvent<ShutdownEvent>()
                .Subscribe(this.OnShutDown, threadOptionProvider.Background);

            // Monitor the open/closed state of the sync settings dialog.
            this._eventAggregator.GetEvent<SettingsOpenedEvent>()
                .Subscribe(this.OnSettingsOpened, threadOptionProvider.Background);

            // Monitor the open/closed state of the sync settings dialog.
            this._eventAggregator.GetEvent<SettingsClosedEvent>()
                .Subscribe(this.OnSettingsClosed, threadOptionProvider.Background);

            // Record - opening the record dialog.
            this._eventAggregator.GetEvent<RecorderOpenedEvent>()
                .Subscribe(e => this._recorderOpen = e.Opened, threadOptionProvider.Background);

            // Record - closing the record dialog.
            this._eventAggregator.GetEvent<RecorderClosedEvent>()
                .Subscribe(this.OnRecorderClosed, threadOptionProvider.Background);

            // Every subscription runs on a background thread, so these handlers can run
            // concurrently with each other and with device callbacks.
            this._eventAggregator.GetEvent<DisableClientFeatureEvent>().Subscribe(this.OnDisableClientFeature, threadOptionProvider.Background);

            this._eventAggregator.GetEvent<PortableDeviceSavedEvent>().Subscribe(this.OnPortableDeviceSaved, threadOptionProvider.Background);
        }

        /// <summary>
        /// Rights have changed, that is of interest to us.
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        private void UserRightService_RightsModified(object sender)
        {
            // Before login there is no configuration to load, so rights changes are ignored here.
            if (!this._isLoggedIn)
            {
                return;
            }

            // The lock keeps a rights change from racing with shutdown over creating or closing
            // the device object.
            lock (this._lock)
            {
                var userHasRights = this.UserHasRightsForPortableDevice();
                // Only the transitions matter: gaining rights with nothing loaded starts sync,
                // losing rights with something loaded stops it; other combinations leave the state
                // unchanged.
                if (this._deviceSync == null && userHasRights)
                {
                    this.InitialiseDeviceSync(userHasRights);
                }
                else if (this._deviceSync != null && !userHasRights)
                {
                    this.CloseDeviceSync();
                }
            }
        }

        /// <summary>
        /// Handles the RecorderClosedEventArgs event.
        /// </summary>
        /// <param name="e">The <see cref="RecorderClosedEventArgs"/> instance containing the event data.</param>
        private void OnRecorderClosed(RecorderClosedEventArgs e)
        {
            this._recorderOpen = false;
            // Closing the recorder may release a sync that was parked while it was open.
            this.ExecuteDoSync();
        }

        /// <summary>
        /// Called when feature is disabled/enabled in Core
        /// </summary>
        /// <param name="args">The parameters containing the features which may have been disabled/enabled.</param>
        private void OnDisableClientFeature(DisableClientFeatureEventArgs args)
        {
            // Any event whose flags include FileImport disables sync; any event without it
            // re-enables sync and runs a parked import.
            if ((args.Features & DisableFeatureFlags.SelmeriaExportImport) == DisableFeatureFlags.SelmeriaExportImport)
            {
                this._deviceSyncDisabled = true;

                return;
            }

            this._deviceSyncDisabled = false;
            this.ExecuteDoSync();
        }

        /// <summary>
        /// Execute a pending sync operation, if there is one.
        /// </summary>
        private void ExecuteDoSync()
        {
            // Checked outside the lock, so a parked sync stays pending until both the recorder and
            // settings are closed.
            if (this._recorderOpen || this._isSettingsOpen)
            {
                return;
            }

            lock (this._lock)
            {
                if (this._doSync != null)
                {
                    // The parked action only queues StartSync on the dispatcher, so it does not
                    // block while the lock is held.
                    this._doSync();
                    // Cleared after running so one device notification triggers at most one
                    // import.
                    this._doSync = null;
                }
            }
        }

        /// <summary>
        /// Occurs after the user has logged in.
        /// </summary>
        /// <param name="args">
        /// returned event data
        /// </param>
        private void OnLoggedIn(LoggedInEventArgs args)
        {
            this._isLoggedIn = true;
            // Rights are checked once here; later changes go through
            // UserRightService_RightsModified.
            this.InitialiseDeviceSync(this.UserHasRightsForPortableDevice());
        }

        /// <summary>
        /// Signal device sync to shut down prior to this application ending.
        /// </summary>
        /// <param name="obj">
        /// returned event data
        /// </param>
        private void OnShutDown(ShutdownEventArgs obj)
        {
            lock (this._lock)
            {
                this.CloseDeviceSync();
            }
        }

        /// <summary>
        /// Occurs when [settings opened].
        /// </summary>
        private void OnSettingsOpened(SettingsOpenedEventArgs args)
        {
            this._isSettingsOpen = true;
        }

        /// <summary>
        /// Occurs when [settings closed].
        /// </summary>
        private void OnSettingsClosed(SettingsClosedEventArgs args)
        {
            // Cleared before the early returns so imports are never left blocked after the dialog
            // closes, even without rights.
            this._isSettingsOpen = false;

            var userHasRights = this.UserHasRightsForPortableDevice();
            if (!userHasRights)
            {
                return;
            }

            // With unchanged settings and nothing parked there is nothing to reload or run.
            if (!args.SettingsChanged && this._doSync == null)
            {
                return;
            }

            // Get the new configuration following the settings dialog being closed.
            var newConfiguration = this._settingsService.RetrieveSettings();

            // If the selected device, password or folder watch directory configuration values have
            // changed, close and re-load the device sync system.
            var loadDeviceSync = this._configuration != null
                && newConfiguration != null
                && (newConfiguration.SelectedDeviceId != this._configuration.SelectedDeviceId
                    || newConfiguration.Password != this._configuration.Password
                    || newConfiguration.FolderWatchDirectory != this._configuration.FolderWatchDirectory
                    || newConfiguration.FolderWatchSearchSubfolders != this._configuration.FolderWatchSearchSubfolders);

            // Import type and auto-delete only need the handler refreshed, not a full device
            // reload.
            var updateExistingConfigAndSyncHandler = this._configuration != null
                && newConfiguration != null
                && (newConfiguration.ImportType != this._configuration.ImportType
                    || newConfiguration.AutoDelete != this._configuration.AutoDelete);

            // Also covers the first configuration after login when InitialiseDeviceSync found
            // none.
            if (loadDeviceSync || (this._configuration == null && newConfiguration != null))
            {
                this._configuration = newConfiguration;
                // An empty device id means no device is selected, so the sync system is shut down
                // instead of loaded.
                if (this._configuration.SelectedDeviceId == Guid.Empty)
                {
                    this.CloseDeviceSync();
                }
                else
                {
                    this.LoadDeviceSync(userHasRights);
                }

                // A pending sync belongs to the previous device or settings, so it is dropped
                // instead of run.
                this._doSync = null;
            }
            else if (updateExistingConfigAndSyncHandler)
            {
                // AutoDelete is changed on the shared configuration object, which the existing
                // handler may already use.
                this._configuration.AutoDelete = newConfiguration.AutoDelete;

                if (this._configuration.ImportType != newConfiguration.ImportType)
                {
                    this._configuration.ImportType = newConfiguration.ImportType;
                    // The handler is rebuilt only when ImportType changes, because it is created
                    // for a specific import type.
                    this.InitializeSyncHandler();
                }
            }

            this.ExecuteDoSync();
        }

        /// <summary>
        /// Handles the PortableDeviceSavedEventArgs event.
        /// </summary>
        /// <param name="args">The <see cref="PortableDeviceSavedEventArgs"/> instance, containing event parameters.</param>
        private void OnPortableDeviceSaved(PortableDeviceSavedEventArgs args)
        {
            var userHasRights = this.UserHasRightsForPortableDevice();
            if (!userHasRights)
            {
                return;
            }

            // Always reread the saved settings; an empty device id or missing settings closes
            // sync.
            this._configuration = this._settingsService.RetrieveSettings();
            if (this._configuration != null && this._configuration.SelectedDeviceId != Guid.Empty)
            {
                this.LoadDeviceSync(userHasRights);
            }
            else
            {
                this.CloseDeviceSync();
            }
        }

        /// <summary>
        /// Initialise the device sync system if the user has adequate rights.
        /// </summary>
        /// <param name="userHasRights">True, if the logged in user has the rights to use
        /// dictation device sync functionality.</param>
        private void InitialiseDeviceSync(bool userHasRights)
        {
            if (userHasRights)
            {
                this._configuration = this._settingsService.RetrieveSettings();
                if (this._configuration != null && this._configuration.SelectedDeviceId != Guid.Empty)
                {
                    this.LoadDeviceSync(true);
                }
            }
            else
            {
                this._logger.Info("User has a portable device configured but has insufficient rights for the feature.");
            }
        }

        /// <summary>
        /// Load in the Device Sync dll if the user has the rights to use it.
        /// </summary>
        /// <param name="userHasRights">True, if the logged in user has the rights to use
        /// dictation device sync functionality.</param>
        private void LoadDeviceSync(bool userHasRights)
        {
            if (userHasRights)
            {
                // Invoke runs synchronously, so the device is open before this method returns.
                this._applicationDispatcher.Invoke(() =>
                {
                    // The device object is reused on reload; events are wired only when it is
                    // created, so they are never attached twice.
                    if (this._deviceSync == null)
                    {
                        this._deviceSync = this._deviceSyncFactory.Create();
                        this._deviceSync.OnNewDictationsAvailable += this.OnDeviceSyncNewDictationsAvailable;
                        this._deviceSync.OnShowMessage += this.OnDeviceSyncShowMessage;
                    }

                    var workingDirectory = this._userService.GetWorkingDirectoryPath(this._session.SessionInfo.UserInfo.UserName);

                    // The "B" format gives the braced GUID form, for example
                    // {xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}.
                    this._deviceSync.Initialise(this._configuration.SelectedDeviceId.ToString("B"), workingDirectory);
                    this._deviceSync.SetConfiguration(false);
                    // The handler is built after Initialise and before Open, so it exists before
                    // the device can raise events.
                    this.InitializeSyncHandler();

                    this._deviceSync.Open();
                });
            }
        }

        /// <summary>
        /// Initializes the sync handler used to import dictations from a portable device.
        /// </summary>
        private void InitializeSyncHandler()
        {
            try
            {
                if (this._syncHandler != null)
                {
                    // The previous handler is disposed before replacement so two handlers never
                    // import from the same device.
                    this._syncHandler.Dispose();
                }

                this._syncHandler = this._syncHandlerFactory.Create(this._deviceSync, this._configuration);
            }
            catch (ArgumentNullException ex)
            {
                // Only ArgumentNullException is caught; _syncHandler then still points to the
                // disposed handler.
                this._logger.Error(ex, "Failed to create sync handler");
            }
        }

        /// <summary>
        /// Called by Device Sync as a result of it having received the OnNewDictationsAvailable
        /// event from the device.
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        /// <param name="args">Event arguments containing a count of the number of new dictations on the device.</param>
        private void OnDeviceSyncNewDictationsAvailable(object sender, DeviceSyncNewDictationsAvailableEventArgs args)
        {
            // Only the latest deferred notification is kept; a newer one replaces an older parked
            // count.
            if (this._recorderOpen || this._isSettingsOpen || this._deviceSyncDisabled)
            {
                this._doSync = () =>
                {
                    this._applicationDispatcher.BeginInvoke(() =>
                    {
                        // args is captured, so the count from this notification is used when the
                        // deferred sync finally runs.
                        this._syncHandler.StartSync(args.DictationCount);
                    });
                };
            }
            else
            {
                this._applicationDispatcher.BeginInvoke(() =>
                {
                    this._syncHandler.StartSync(args.DictationCount);
                });
            }
        }

        /// <summary>
        /// Message received from IDeviceSync implementation.
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        /// <param name="args">Event arguments containing the error message.</param>
        private void OnDeviceSyncShowMessage(object sender, DeviceSyncShowMessageEventArgs args)
        {
            // Device messages become app notifications instead of dialogs shown from the device
            // thread.
            var notification = DeviceSyncErrorHelper.GetNotification(args.Message);
            this._eventAggregator.GetEvent<NotificationEvent>().Publish(notification);
        }

        /// <summary>
        /// Close the device sync system down. Called just prior to application exit.
        /// </summary>
        private void CloseDeviceSync()
        {
            if (this._deviceSync != null)
            {
                // Close then Uninitialise on the dispatcher thread, the same thread that opened
                // the device.
                this._applicationDispatcher.Invoke(() =>
                {
                    this._deviceSync.Close();
                    this._deviceSync.Uninitialise();
                    this._deviceSync = null;
                });

                if (this._syncHandler != null)
                {
                    // The handler is disposed and set to null, so a later
                    // InitializeSyncHandler does not dispose it again.
                    this._syncHandler.Dispose();
                    this._syncHandler = null;
                }

                // A parked sync belongs to the closed device, so it is dropped.
                this._doSync = null;
            }
        }

        /// <summary>Returns a value indicating whether or not a user has the rights required to use device sync or not.</summary>
        /// <returns>True, if the user has the required rights, otherwise false.</returns>
        private bool UserHasRightsForPortableDevice()
        {
            // Passes if the user holds some of these rights; the precise subset rule is defined by
            // UserHasSubsetOfRights.
            return this._userRightService.UserHasSubsetOfRights(new List<Guid>() { PelriRo.UserRights.FileImport, PelriRo.UserRights.SubmitOnBehalfOf, PelriRo.UserRights.ImportVoiceTasksOnBehalfOfAnyUser });
        }
    }
}
