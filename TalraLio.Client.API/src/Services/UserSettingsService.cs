using System.Collections.Generic;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Models;
using TalraLio.Client.API.Services.Workers.Interfaces;

namespace TalraLio.Client.API.Services
{
    /// <summary>
    /// Thin pass-through to the settings worker; the worker is given the session info once, here.
    /// </summary>
    public class UserSettingsService : IUserSettingsService
    {
        private readonly IUserSettingsWorker _settingsWorker;

        public UserSettingsService(IUserSettingsWorker settingsWorker, ISessionInfo sessionInfo)
        {
            _settingsWorker = settingsWorker;
            // The session is set on the worker at construction, so all later settings calls use
            // this session.
            _settingsWorker.SessionInfo = sessionInfo;
        }

        /// <inheritdoc/>
        public bool LocalSettingExists(string key)
        {
            return _settingsWorker.LocalSettingExists(key);
        }

        /// <inheritdoc/>
        public T GetLocalSetting<T>(string key)
        {
            return _settingsWorker.GetLocalSetting<T>(key);
        }

        /// <inheritdoc/>
        public IReadOnlyDictionary<string, object> GetAllLocalSettings()
        {
            return _settingsWorker.GetAllLocalSettings();
        }

        /// <summary>
        /// Gets user setting.
        /// </summary>
        /// <param name="skipSessionCheck">set this to true to prevent online checks (before calls are made to the server cache).</param>
        public T GetSetting<T>(string key, bool skipSessionCheck = false)
        {
            return _settingsWorker.GetSetting<T>(key, skipSessionCheck);
        }

        /// <summary>
        /// Gets the client settings.
        /// </summary>
        /// <param name="skipSessionCheck">set this to true to prevent online checks (before calls are made to the server cache).</param>
        public ClientSettings GetClientSettings(bool skipSessionCheck = false)
        {
            return _settingsWorker.GetClientSettings(skipSessionCheck);
        }

        /// <summary>
        /// Set local settings
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        public void SetLocalSetting<T>(string key, T value)
        {
            _settingsWorker.SetLocalSetting(key, value);
        }

        /// <inheritdoc/>
        public void DeleteLocalSetting(string key)
        {
            // Deleting a local setting calls the worker's general DeleteSetting.
            _settingsWorker.DeleteSetting(key);
        }
    }
}
