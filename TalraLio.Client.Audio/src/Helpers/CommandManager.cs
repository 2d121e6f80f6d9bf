/*
 * Creates command objects through the injected factory and prepares each one for an audio file.
 * Configure runs four steps in a fixed order: set secure site details, apply the shared
 * configuration helper (waiting when comms run through a terminal server), open or create the
 * file, then reset the position to zero. A failing step surfaces as an AudioException, except that
 * an already existing file is tolerated.
 */
using System;
using TalraLio.Client.API;
using TalraLio.Client.API.Constants;
using TalraLio.Client.API.Model;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Audio.Wrappers;
using TalraLio.Interop2;

namespace TalraLio.Client.Audio.Helpers
{
    internal class CommandManager : ICommandManager
    {
        private readonly ILoggerService _loggerService;
        private readonly IBHCommandFactory _commandFactory;
        private readonly IWait _waiter;
        private readonly IBHConfigurationHelper2 _configurationHelper;

        /// <summary>
        /// Pause applied after SetConfiguration when the helper reports terminal server comms.
        /// </summary>
        public const double TerminalServicesDelayMs = 200.0;

        public CommandManager(ISession session, IBHConfigurationFactory configurationFactory, IBHCommandFactory commandFactory, IWait waiter)
        {
            _loggerService = session.GetService<ILoggerService>();
            _commandFactory = commandFactory;
            _waiter = waiter;
            // One configuration helper is created per manager and reused by every Configure call.
            _configurationHelper = configurationFactory.CreateConfigurationHelper();
        }

        public IBHCommandWrapper Create() => _commandFactory.Create();

        public void Configure(IBHCommandWrapper command, SiteData securityInfo, string filePath, bool newFile)
        {
            try
            {
                command.SetSecureSiteDetails(securityInfo.SiteId, securityInfo.EncryptionMode);
            }
            catch (AudioException)
            {
                // An AudioException from the wrapper is rethrown unchanged so it is not logged and
                // wrapped a second time.
                throw;
            }
            catch (Exception e)
            {
                _loggerService.LogAndThrowAudioException(e, "Failed to set secure site details on command");
            }

            try
            {
                command.SetConfiguration(_configurationHelper);
                // The helper is passed on only if it also implements IBHConfigurationHelper3;
                // otherwise the cast gives null and no delay happens.
                DelayConfigurationIfNecessary(_configurationHelper as IBHConfigurationHelper3);
            }
            catch (Exception e)
            {
                // Unlike the other steps, this failure is wrapped without being logged here.
                throw new AudioException("Failed to configure device for command", e);
            }

            try
            {
                command.ConfigureFile(filePath, newFile);
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                // A file-already-exists error is swallowed so that configuring an existing file
                // still goes on to the position step; any other COM error is logged with its
                // HRESULT and rethrown.
                if (e.HResult != HRESULT.STG_E_FILEALREADYEXISTS)
                {
                    _loggerService.LogAndThrowAudioException(e, "Failed to create audio file");
                }
            }
            catch (Exception e)
            {
                _loggerService.LogAndThrowAudioException(e, "Failed to create audio file");
            }

            try
            {
                command.SetPosition(0);
            }
            catch (Exception e)
            {
                _loggerService.LogAndThrowAudioException(e, "Failed to set position on new dictation.");
            }
        }

        /// <summary>
        /// With BHO recorders when using citrix one must wait a bit after the setconfiguration to let the message be received an process to the BHO.
        /// </summary>
        private void DelayConfigurationIfNecessary(IBHConfigurationHelper3 configHelper)
        {
            if (configHelper == null)
            {
                return;
            }

            try
            {
                configHelper.GetCommsConfigurationType(out int commsMode);

                if ((CommsMode)commsMode == CommsMode.TerminalServer)
                {
                    _waiter.WaitFor(TimeSpan.FromMilliseconds(TerminalServicesDelayMs));
                }
            }
            catch (Exception e)
            {
                // Errors while reading the comms type are only logged, so configuration still
                // succeeds, just without the delay.
                _loggerService.Error(e, "Failed to determine comms configuration type");
            }
        }
    }
}
