/*
 * Sets up the audio side of the client. The constructor checks its dependencies, takes the
 * services it needs from the session and subscribes to rights changes. Initialise must then be
 * called: it refreshes codecs, creates the configuration events and control objects, prepares the
 * recorder and writes device options. Those options depend on two cached rights answers, which
 * OnRightsModified clears when the user's rights change before it reruns InitialiseDevices.
 * Disposal releases the configuration objects through the marshaller, and a guard flag makes any
 * later dispose do nothing.
 */
using System;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Interop2;
using TalraLio.NetCommon;
using IAudioManager = TalraLio.Client.Audio.Interfaces.IAudioManager;
using IMarshal = TalraLio.Client.Audio.Wrappers.IMarshal;

namespace TalraLio.Client.Audio
{
    using TalraLio.Client.API.Services.Interfaces;
    using TalraLio.Client.Audio.Interfaces;
    using TalraLio.Common.Devices;
    using TalraLio.Devices.Configuration;
    using TalraLio.Devices.Configuration.Model;
    using TalraLio.Devices.Configuration.Services;
    using System.Collections.Generic;

    internal class AudioManager :
        IAudioManager,
        IDisposable,
        ICommsProtocol
    {
        #region Constructors

        /// <summary>
        /// Every argument is checked before any is stored, so a null throws ArgumentNullException
        /// before any field is set. configEditor is used only here, to read the volume sample
        /// count, with 0U passed as the fallback value.
        /// </summary>
        public AudioManager(
            IRecorder recorder, 
            IBHConfigurationFactory configurationFactory,
            Common.Configuration.IConfigEditor configEditor, 
            IMarshal marshaller,
            ICommsProtocolFactory commsProtocolFactory,
            IDevicesProvider devicesProvider,
            ISession session)
        {
            if (recorder == null)
            {
                throw new ArgumentNullException(nameof(recorder));
            }
            if (configurationFactory == null)
            {
                throw new ArgumentNullException(nameof(configurationFactory));
            }
            if (configEditor == null)
            {
                throw new ArgumentNullException(nameof(configEditor));
            }
            if (marshaller == null)
            {
                throw new ArgumentNullException(nameof(marshaller));
            }
            if (commsProtocolFactory == null)
            {
                throw new ArgumentNullException(nameof(commsProtocolFactory));
            }
            if (devicesProvider == null)
            {
                throw new ArgumentNullException(nameof(devicesProvider));
            }
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }
            _recorder = recorder;
            _configurationFactory = configurationFactory;
            _marshaller = marshaller;
            _commsProtocolFactory = commsProtocolFactory;
            _numVolumeSamples = configEditor.GetAppSetting(NumVolumeSamplesAppSetting, 0U);
            _userRightsService = session.GetService<IUserRightService>();
            _audioSettingsService = session.GetService<IAudioSettingsService>();
            _loggerService = session.GetService<ILoggerService>();
            // The handler is attached during construction, so OnRightsModified can run before
            // Initialise has been called.
            _userRightsService.RightsModified += OnRightsModified;
            _deviceSettingsService = devicesProvider.DeviceSettingsService;
        }

        #endregion Constructors

        #region Destructors

        /// <summary>
        /// Runs only when Dispose was not called, because Dispose suppresses finalization. Passing
        /// false skips unhooking the rights event.
        /// </summary>
        ~AudioManager()
        {
            Dispose(false);
        }

        #endregion Destructors

        /// <summary>
        /// The first steps sit in two try blocks. A failure in the codec refresh or in creating the
        /// events is logged and does not stop the control from being created, and a failure
        /// creating the control is also only logged. The recorder and device steps after them are
        /// not guarded, so their exceptions reach the caller. ConfigureAwait(true) resumes on the
        /// captured context.
        /// </summary>
        public async Task Initialise()
        {
            try
            {
                if (_audioSettingsService != null)
                {
                    await _audioSettingsService.UpdateCodecsAsync().ConfigureAwait(true);
                }

                _configurationEvents = _configurationFactory.CreateEvents();
                _configurationEvents.Initialise();
            }
            catch (Exception e)
            {
                _loggerService.Error(e, "Failed to create or initialise configuration events");
            }

            try
            {
                _configurationControl = _configurationFactory.CreateControl();
            }
            catch (Exception e)
            {
                // If creating the control fails, the events object created above is handed to the
                // marshaller for release.
                ReleaseComObject(_configurationEvents);
                _loggerService.Error(e, "Failed to create configuration control");
            }

            _recorder.Initialise();
            // SecurityConfigured stays false until Initialise reaches this point, then holds the
            // recorder's answer.
            SecurityConfigured = _recorder.ConfigureSecurity();
            // Device options are written last, after the recorder has been initialised and
            // secured.
            InitialiseDevices();
        }

        /// <summary>
        /// Each call builds a new VolumeEvents around the given recording events, using the sample
        /// count read when this object was constructed.
        /// </summary>
        public IVolumeEvents GetVolumeEvents(IRecordingEvents recordingEvents)
        {
            return new VolumeEvents(recordingEvents, _numVolumeSamples);
        }

        public bool SecurityConfigured { get; private set; }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The answer is cached after the first successful query. A comms protocol object is
        /// created, asked, and released in finally whether or not the query threw. Only a value of
        /// 1 means true. If the query throws, nothing is cached, this call returns true as the
        /// fallback, and the next call asks again.
        /// </summary>
        public bool IsRunningClientConfiguration()
        {
            if (_isClientConfiguration.HasValue)
            {
                return _isClientConfiguration.Value;
            }

            IBHCommsProtocol commsProtocol = null;
            try
            {
                commsProtocol = _commsProtocolFactory.Create();
                commsProtocol.IsConfigurationClient(out int config);
                _isClientConfiguration = config == 1;
            }
            catch (Exception e)
            {
                _loggerService.Error(e, "Failed to determine comms configuration");
            }
            finally
            {
                if (commsProtocol != null)
                {
                    ReleaseComObject(commsProtocol);
                }
            }

            return _isClientConfiguration ?? true;
        }

        #region Internal

        /// <summary>
        /// The nullable fields act as a cache. While every answer the options need has a value, this
        /// returns without writing device settings. Authors and secretaries get AUTHOR. Everyone else gets
        /// RECORD, plus WORK_TYPE if they hold the new-file right.
        /// </summary>
        private void InitialiseDevices()
        {
            // session not initialised so return, rights are retrieved as part of session initialisation
            if (_userIsAuthorOrSecretary.HasValue && (_userIsAuthorOrSecretary.Value || _userCanCreateVoiceFile.HasValue))
            {
                return;
            }

            // Options is assigned rather than combined below, so AUTHOR or RECORD replaces
            // whatever flags the retrieved configuration held.
            IDeviceConfiguration deviceConfiguration = _deviceSettingsService.RetrieveSettings();

            List<Guid> membershipRights = new List<Guid>(){
                PelriRo.GroupMembershipRights.FeeEarners,
                PelriRo.GroupMembershipRights.Secretaries,
            };

            // The answer is stored before branching, so a later call that finds it true returns at
            // the first check.
            _userIsAuthorOrSecretary = _userRightsService.UserHasSubsetOfRights(membershipRights);

            // fee earners and secretaries are authors so don't need to check new file right
            if(_userIsAuthorOrSecretary.Value)
            {
                deviceConfiguration.Options = AllowedConfiguration.AUTHOR;
            }
            else
            {
                deviceConfiguration.Options = AllowedConfiguration.RECORD;

                // already retrieved permission. Could update and send to device but will be retrieved with next episode ESM so not required
                if (_userCanCreateVoiceFile.HasValue)
                {
                    return;
                }            

                // Example: a user who is neither author nor secretary but holds the new-file right
                // ends with RECORD | WORK_TYPE. Without that right, the options are just RECORD.
                _userCanCreateVoiceFile = _userRightsService.UserHasRight(PelriRo.UserRights.FileNew);

                if(_userCanCreateVoiceFile.Value)
                {
                    deviceConfiguration.Options |= AllowedConfiguration.WORK_TYPE;
                }
            }

            _deviceSettingsService.UpdateSettings(deviceConfiguration);
        }        

        /// <summary>
        /// A cached answer is cleared only when it was known and the service now reports a
        /// different value; an unknown answer stays unknown. Example: an author who leaves both
        /// groups has _userIsAuthorOrSecretary reset from true to null. The next InitialiseDevices
        /// then writes RECORD and queries the new-file right.
        /// </summary>
        private void OnRightsModified(object sender)
        {
            List<Guid> membershipRights = new List<Guid>(){
                PelriRo.GroupMembershipRights.FeeEarners,
                PelriRo.GroupMembershipRights.Secretaries,
            };

            // reset rights to be rechecked on next session initialise
            if (_userIsAuthorOrSecretary.HasValue
                && _userIsAuthorOrSecretary.Value != _userRightsService.UserHasSubsetOfRights(membershipRights))
            {
                _userIsAuthorOrSecretary = null;
            }
            // reset rights to be rechecked on next session initialise
            if (_userCanCreateVoiceFile.HasValue 
                && _userCanCreateVoiceFile.Value != _userRightsService.UserHasRight(PelriRo.UserRights.FileNew))
            {
                _userCanCreateVoiceFile = null;
            }

            InitialiseDevices();
        }

        /// <summary>
        /// Configuration objects are released whether this runs from Dispose or from the finalizer.
        /// Uninitialise is called before the events object is released, and a failure there is
        /// logged so the release still happens. The rights handler is unhooked only on explicit
        /// disposal.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (_configurationControl != null)
            {
                ReleaseComObject(_configurationControl);
            }

            if (_configurationEvents != null)
            {
                try
                {
                    _configurationEvents.Uninitialise();
                }
                catch (Exception e)
                {
                    _loggerService.Error(e, "Failed to unitialise configuration events");
                }
                ReleaseComObject(_configurationEvents);
            }

            if (disposing)
            {
                _userRightsService.RightsModified -= OnRightsModified;
            }

            _disposed = true;
        }

        /// <summary>
        /// Null is ignored, and any exception from the marshaller is logged rather than rethrown,
        /// so the cleanup paths carry on.
        /// </summary>
        private void ReleaseComObject(Object comObject)
        {
            if (comObject != null)
            {
                try
                {
                    _marshaller.ReleaseComObject(comObject);
                }
                catch (Exception e)
                {
                    _loggerService.Error(e, "Failed to release com object");
                }
            }
        }

        #region Fields

        private readonly IRecorder _recorder;
        private readonly IAudioSettingsService _audioSettingsService;
        private readonly ICommsProtocolFactory _commsProtocolFactory;
        private readonly IBHConfigurationFactory _configurationFactory;
        private readonly IMarshal _marshaller;
        private readonly uint _numVolumeSamples;
        private readonly IUserRightService _userRightsService;
        private readonly ILoggerService _loggerService;
        private readonly IDeviceSettingsService _deviceSettingsService;
        /// <summary>
        /// Both configuration fields stay null if their creation in Initialise failed, which
        /// Dispose checks before releasing them.
        /// </summary>
        private IBHConfigurationControl _configurationControl;
        private IBHConfigurationEvents2 _configurationEvents;
        private bool _disposed;
        /// <summary>
        /// Null until a query succeeds; while it is null, IsRunningClientConfiguration reports
        /// true.
        /// </summary>
        private bool? _isClientConfiguration;
        /// <summary>
        /// Null means either not yet asked or cleared by OnRightsModified because the answer
        /// changed.
        /// </summary>
        private bool? _userIsAuthorOrSecretary;
        private bool? _userCanCreateVoiceFile;

        #endregion


        #endregion

        #region Constants

        /// <summary>
        /// App setting key for the sample count passed to each VolumeEvents.
        /// </summary>
        public const string NumVolumeSamplesAppSetting = "NumVolumeSamplesForPeakVolume";

        #endregion Constants
    }
}
