/*
 * Passes feature-configuration requests straight to the injected settings worker without caching
 * or transforming them, so each call returns whatever the worker returns.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;

namespace TalraLio.Client.API.Services
{
    public class SystemSettingsService : ISystemSettingsService
    {
        readonly ISystemSettingsWorker _systemSettingsWorker;

        public SystemSettingsService(ISystemSettingsWorker systemSettingsWorker)
        {
            _systemSettingsWorker = systemSettingsWorker;
        }

        public FeaturesConfiguration GetFeaturesConfiguration()
        {
            return _systemSettingsWorker.GetFeaturesConfiguration();
        }
    }
}
