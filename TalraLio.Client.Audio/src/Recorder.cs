/*
 * Builds recordings: each Create call makes a fresh command wrapper through ICommandManager,
 * configures it with the file path and the site data fetched by ConfigureSecurity, and hands it to
 * IRecordingFactory for a read-only or writable recording. ConfigureSecurity must succeed before
 * Create, or Create throws SecurityException. Initialise runs once, subscribing the error handler
 * and doing a trial create-and-release of a wrapper. When anything fails after a wrapper exists,
 * the wrapper is released through the marshaller before the error propagates.
 */
using System;
using System.Security;

using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Audio.Helpers;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Audio.Settings;
using TalraLio.Client.Audio.Wrappers;

using API = TalraLio.Client.API;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Audio
{
    internal class Recorder : IRecorder
    {
        readonly ISecurityService _securityService;
        readonly ISettingsEventManager _settingsEventManager;
        readonly API.ILoggerService _logger;
        readonly IMarshal _marshaller;
        readonly ICommandManager _commandManager;
        readonly IRecorderErrorHandler _recorderErrorHandler;
        private readonly IEventAggregator _eventAggregator;

        readonly IRecordingFactory _recordingFactory;
        /// <summary>
        /// Null until ConfigureSecurity succeeds; Create checks it to enforce that call order.
        /// </summary>
        API.Model.SiteData _siteData;
        /// <summary>
        /// Set in Initialise's finally block, so a failed trial create still counts as initialised
        /// and is not retried.
        /// </summary>
        bool _initialised;

        public Recorder(API.ISession session
            , IRecordingFactory recordingFactory
            , IMarshal marshaller
            , ISettingsEventManager settingsEventManager
            , ICommandManager commandManager
            , IRecorderErrorHandler recorderErrorHandler
            , IEventAggregator eventAggregator)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (commandManager == null)
            {
                throw new ArgumentNullException("commandManager");
            }

            if (recordingFactory == null)
            {
                throw new ArgumentNullException("recordingFactory");
            }

            if (settingsEventManager == null)
            {
                throw new ArgumentNullException("settingsEventManager");
            }
            
            if (marshaller == null)
            {
                throw new ArgumentNullException("marshaller");
            }

            if (recorderErrorHandler == null)
            {
                throw new ArgumentNullException("recorderErrorHandler");
            }

            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }

            // Security and logger services are looked up from the session, unlike the other
            // dependencies, which are passed in directly.
            _securityService = session.GetService<ISecurityService>();
            _logger = session.GetService<API.ILoggerService>();
            _recordingFactory = recordingFactory;
            _marshaller = marshaller;
            _settingsEventManager = settingsEventManager;
            _commandManager = commandManager;
            _recorderErrorHandler = recorderErrorHandler;
            _eventAggregator = eventAggregator;
        }

        public void Initialise()
        {
            if (_initialised)
            {
                return;
            }

            // The error handler is subscribed before the trial create, and ClearUnknownErrors runs
            // after it in the finally block whatever the outcome.
            _recorderErrorHandler.Subscribe();

            IBHCommandWrapper commandProcessor = null;

            try
            {
                // The wrapper is created only as a trial and released straight away. An
                // AudioException from creation is logged; other exception types propagate once the
                // finally block has run.
                commandProcessor = _commandManager.Create();
                ReleaseComObject(commandProcessor);

            }
            catch (AudioException ex)
            {
                _logger.LogException(ex, "Failed to create command wrapper");
            }
            finally
            {
                _initialised = true;
                _recorderErrorHandler.ClearUnknownErrors();
            }
        }

        public bool ConfigureSecurity()
        {
            try
            {
                _siteData = _securityService.GetSiteData();
            }
            catch (Exception ex)
            {
                _logger.LogException(ex, "Failed to get site data");
                // A failure fetching site data leaves _siteData as it was and reports false; a
                // null result also reports false.
                return false;
            }
            return _siteData != null;
        }
        
        public IRecording Create(string filePath, bool newTask, bool readOnly)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException("filePath");
            }

            if (_siteData == null)
            {
                throw new SecurityException("Security has not been configured");
            }

            IBHCommandWrapper commandProcessor;
            try
            {
                // An AudioException from creation yields null rather than a throw, so callers must
                // handle a null recording; other exception types propagate.
                commandProcessor = _commandManager.Create();
            }
            catch (AudioException)
            {
                return null;
            }

            try
            {
                _commandManager.Configure(commandProcessor, _siteData, filePath, newTask);
                // The bool becomes 1 for read-only and 0 otherwise, the integer form the wrapper
                // takes.
                commandProcessor.SetReadOnly(Convert.ToInt32(readOnly));
            }
            catch (Exception)
            {
                ReleaseComObject(commandProcessor);
                throw;
            }

            try
            {
                return readOnly
                    ? _recordingFactory.CreateReadOnly(commandProcessor, _logger, _settingsEventManager, _eventAggregator)
                    : _recordingFactory.Create(commandProcessor, _logger, _settingsEventManager, _eventAggregator);
            }
            catch (Exception ex)
            {
                ReleaseComObject(commandProcessor);
                // Factory failures are wrapped in AudioException, while configuration failures
                // above are rethrown unchanged.
                throw new AudioException("Failed to create recording", ex);
            }
        }

        private void ReleaseComObject(IBHCommandWrapper comObject)
        {
            try
            {
                // Release errors are logged and not thrown, so cleanup inside a catch block cannot
                // replace the original exception.
                comObject.ReleaseComObject(_marshaller);
            }
            catch (Exception e)
            {
                _logger.LogException(e, "Failed to release command object");
            }
        }
    }
}
