/*
 * Shared core of every recording: it wraps one command wrapper, forwards transport commands to it
 * as button presses, mirrors its state from StateChanged events and relays some settings
 * notifications. The constructor attaches the events object to the wrapper and registers for
 * settings changes. Dispose cancels settings, then stops, closes, unsubscribes and releases.
 * Command failures are logged rather than thrown, so transport methods do not throw to callers.
 */
using System;
using System.Runtime.InteropServices;

using TalraLio.Client.Audio.Helpers;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Audio.Settings;
using TalraLio.Client.Audio.Wrappers;
using TalraLio.Client.Infrastructure.States;
using TalraLio.Devices.Configuration.Enum;
using TalraLio.Interop2;

using API = TalraLio.Client.API;

namespace TalraLio.Client.Audio
{
    public abstract class RecordingBase : IDisposable, ISettingsChangedCallback
    {
        /// <summary>
        /// HResult that DoButtonDown treats as expected and ignores without logging.
        /// </summary>
        private const int OperationAborted = unchecked((int)0x80004004);

        protected readonly IBHCommandWrapper _commandProcessor;
        private readonly IRecordingEvents _recordingEvents;
        private readonly IEventsSubscription _eventsSubscription;
        private readonly IMarshal _marshaller;
        private readonly API.ILoggerService _logger;
        private readonly ISettingsSubscriptionToken _settingsSubscriptionToken;
        private bool _disposed;

        /// <summary>
        /// Starts as Stopped and changes only through OnStateChanged.
        /// </summary>
        protected State _currentState;
        protected RecordMode _recordMode;

        public State State
        {
            get { return _currentState; }
        }

        protected RecordingBase(IBHCommandWrapper commandProcessor
            , IRecordingEvents recordingEvents
            , IMarshal marshaller
            , API.ILoggerService logger, ISettingsEventManager settingsEventManager)
        {
            if (commandProcessor == null)
            {
                throw new ArgumentNullException("commandProcessor");
            }

            if (recordingEvents == null)
            {
                throw new ArgumentNullException("recordingEvents");
            }

            // The same object must also implement IEventsSubscription, because it both raises
            // StateChanged and attaches to the wrapper; otherwise ArgumentException is thrown.
            var eventsSubscription = recordingEvents as IEventsSubscription;
            if (eventsSubscription == null)
            {
                throw new ArgumentException("recordingEvents");
            }

            if (marshaller == null)
            {
                throw new ArgumentNullException("marshaller");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            _commandProcessor = commandProcessor;
            _recordingEvents = recordingEvents;
            _eventsSubscription = eventsSubscription;
            _marshaller = marshaller;
            _logger = logger;

            // Attaches the events object to the wrapper. If this throws, the constructor fails
            // before the StateChanged and settings subscriptions are made.
            _eventsSubscription.Subscribe(_commandProcessor);

            _recordingEvents.StateChanged += OnStateChanged;

            _currentState = State.Stopped;
            _recordMode = RecordMode.Overwrite;

            // The returned token is kept so Dispose can cancel the subscription.
            _settingsSubscriptionToken = settingsEventManager.Subscribe(this);
        }

        public void SettingsChangedCallback(InteractiveNotifications notificationType, int value)
        {
            switch (notificationType)
            {
                case InteractiveNotifications.SettingDSS:
                case InteractiveNotifications.SettingABS:
                case InteractiveNotifications.SettingSpeechThresholds:
                    // These three settings pass straight to the wrapper as the enum's integer
                    // value. ControlDevice triggers a reload instead, and any other notification
                    // is ignored.
                    _commandProcessor.OnConfigChanged((int)notificationType, value);
                    break;
                case InteractiveNotifications.ControlDevice:
                    LoadControlDevice();
                    break;
            }
        }

        public void Stop()
        {
            DoButtonDown(CommandType.BHCOMMAND_STOP);
        }

        public void Play()
        {
            DoButtonDown(CommandType.BHCOMMAND_PLAY);
        }

        public void JumpToStart()
        {
            DoButtonDown(CommandType.BHCOMMAND_GOTOSTART);
        }

        public void JumpToEnd()
        {
            DoButtonDown(CommandType.BHCOMMAND_GOTOEND);
        }

        public void Rewind()
        {
            DoButtonDown(CommandType.BHCOMMAND_REWIND);
        }

        public void FastForward()
        {
            DoButtonDown(CommandType.BHCOMMAND_FASTFORWARD);
        }

        public IRecordingEvents GetEvents()
        {
            return _recordingEvents;
        }

        public void SetPosition(long position)
        {
            try
            {
                // The long is cast to int, so positions must fit in int range; errors are logged,
                // not thrown.
                _commandProcessor.SetPosition((int)position);
            }
            catch (Exception ex)
            {
                LogException(ex, string.Format("SetPosition {0} failed", position));
            }
        }

        protected void DoButtonDown(CommandType command)
        {
            try
            {
                // An exception whose HResult equals OperationAborted is swallowed silently; every
                // other failure is logged and also swallowed.
                _commandProcessor.DoButtonDown(command);
            }
            catch (Exception ex) when (ex.HResult == OperationAborted)
            {
            }
            catch (Exception ex)
            {
                LogException(ex, string.Format("DoButtonDown '{0:G}' failed", command));
            }
        }

        protected virtual void OnStateChanged(State newState)
        {
            // Virtual so derived recordings can react to transitions; an override that skips the
            // base call leaves State unchanged.
            _currentState = newState;
        }

        void LoadControlDevice()
        {
            try
            {
                // Only COMException is caught here; any other exception type propagates to whoever
                // called the settings callback.
                _commandProcessor.LoadControlDevice();
            }
            catch (COMException ex)
            {
                LogException(ex, "Failed to load control device");
            }
        }

        protected void LogException(Exception ex, string message)
        {
            var comEx = ex as COMException;
            if (comEx != null)
            {
                // COM errors get their HResult appended as eight hex digits; for example,
                // ErrorCode 255 prints as 'hr = 0x000000FF'.
                message = string.Format("{0} : hr = 0x{1:X8}", message, comEx.ErrorCode);
            }

            _logger.Error(ex, message);
        }

        #region Port of old TalraLio Pro code - X1 Specific / Version dependency

        public bool IsPasswordProtected
        {
            get
            {
                // A direct cast, so the wrapper must also implement IBHSecurityWrapper, or an
                // InvalidCastException is thrown.
                var security = (IBHSecurityWrapper) _commandProcessor;
                return security?.IsPasswordProtected() ?? false;
            }
        }

        public bool SetPasswordProtected(bool isSecuring)
        {
            var security = (IBHSecurityWrapper) _commandProcessor;
            return security?.SetPasswordProtected(isSecuring) ?? false;
        }

        public bool CheckPassword(string password)
        {
            var security = (IBHSecurityWrapper) _commandProcessor;
            return security?.CheckPassword(password) ?? false;
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            // The _disposed guard makes repeat calls do nothing. Each cleanup step has its own
            // try, so one failure does not skip the rest.
            if (!_disposed)
            {
                // Settings are cancelled first so no callback reaches the wrapper while it is
                // being stopped and closed.
                _settingsSubscriptionToken?.Cancel();

                try
                {
                    // Stop and Close run before events are unsubscribed, so any events the wrapper
                    // raises while stopping can still reach RecordingEvents.
                    _commandProcessor.DoCommand(CommandType.BHCOMMAND_STOP);
                }
                catch (Exception ex)
                {
                    LogException(ex, "Failed to process stop command");
                }

                try
                {
                    _commandProcessor.Close();
                }
                catch (Exception ex)
                {
                    LogException(ex, "Failed to close command");
                }

                try
                {
                    _eventsSubscription.Unsubscribe(_commandProcessor);
                }
                catch (Exception ex)
                {
                    LogException(ex, "Failed to unregister command events handler");
                }

                try
                {
                    // Release comes last because every step above still uses the wrapper.
                    _commandProcessor.ReleaseComObject(_marshaller);
                }
                catch (Exception ex)
                {
                    LogException(ex, "Failed to release command object");
                }

                // Set even if every step failed, so cleanup is never retried.
                _disposed = true;
            }
        }
        #endregion
    }
}
