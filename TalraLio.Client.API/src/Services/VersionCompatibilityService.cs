/*
 * Decides whether the client passes a version compatibility check. The caller's session is first
 * stored on the user settings worker. The client settings are then read from that same worker to
 * see whether the backend has turned the check off. If it has, a warning is logged and the result
 * is reported as passed; otherwise the version worker runs the check.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Services.Models;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;
using ILogger = TalraLio.Client.API.Logging.ILogger;

namespace TalraLio.Client.API.Services
{
    internal class VersionCompatibilityService : IVersionCompatibilityService
    {
        private readonly IVersionCompatibilityServiceWorker _versionCompatibilityServiceWorker;
        private readonly IUserSettingsWorker _userSettingsWorker;
        private readonly ILogger _logger;

        public VersionCompatibilityService(
            IVersionCompatibilityServiceWorker versionCompatibilityServiceWorker,
            IUserSettingsWorker userSettingsWorker,
            ILogger logger)
        {
            _versionCompatibilityServiceWorker =
                versionCompatibilityServiceWorker ?? throw new ArgumentNullException(nameof(versionCompatibilityServiceWorker));
            _userSettingsWorker =
                userSettingsWorker ?? throw new ArgumentNullException(nameof(userSettingsWorker));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public async Task<CompatibilityCheckResult> IsClientCompatibleAsync(ISessionInfo sessionInfo, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The session is stored before ShouldSkipCheck reads client settings through this same
            // worker.
            _userSettingsWorker.SessionInfo = sessionInfo;

            if (ShouldSkipCheck())
            {
                _logger.Warn("Compatibility check is disabled in backend configuration and is being skipped.");
                return CompatibilityCheckResult.Passed;
            }

            return await _versionCompatibilityServiceWorker.IsClientCompatibleAsync(cancellationToken);
        }

        private bool ShouldSkipCheck()
        {
            try
            {
                var userSettings = _userSettingsWorker.GetClientSettings(false);
                
                // Only an explicit false flag skips the check. Null settings or a null flag fall
                // back to true, the negation gives false, and the check runs.
                return !(userSettings?.EnableCompatibilityCheck ?? true);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error retrieving compatibility check feature flag, check will be performed by default.");
                // A failure while reading settings is logged and treated as "do not skip", so the
                // check still runs.
                return false;
            }
        }
    }
}
