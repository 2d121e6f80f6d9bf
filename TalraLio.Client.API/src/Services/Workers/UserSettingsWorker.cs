/*
 * Reads and writes typed key/value user settings in the local store, and merges environment
 * settings fetched from a remote service into it. Values are kept as strings beside a
 * SettingDataType code; reads compare that code with the requested type and convert with
 * Convert.ChangeType. GetSettingInternal picks the source. With skipSessionCheck it reads the
 * environment settings directly and writes the value locally when a user is known. When the
 * session is connected, active or in a compatibility check, it first copies all environment
 * settings into the store and reads from there. Otherwise it reads only the store. Environment
 * settings are fetched under a lock into a static cache that ClearCache resets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Api.Sync.Contracts;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Data.Constants;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Properties;
using TalraLio.Client.API.Services.Models;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Org;
using Newtonsoft.Json;

namespace TalraLio.Client.API.Services.Workers
{
    /// <summary>
    /// Provides a worker class for the API layer.
    /// </summary>
    /// <seealso cref="IUserSettingsWorker" />
    internal class UserSettingsWorker : IUserSettingsWorker
    {
        /// <summary>
        /// Static, so every instance shares this one lock around the one static cache.
        /// </summary>
        private static readonly object _lockObj = new object();

        private readonly IUnitOfWorkProvider _uowProvider;
        private readonly ILogger _logger;
        /// <summary>
        /// The factory reuses the static cache if it is set and otherwise calls LoadSettings; once
        /// evaluated, this instance keeps returning that dictionary even after ClearCache.
        /// </summary>
        private readonly Lazy<Dictionary<string, string>> _environmentSettingsProvider;
        /// <summary>
        /// Shared by all instances; LoadSettings sets it and ClearCache nulls it.
        /// </summary>
        private static Dictionary<string, string> _cachedEnvironmentSettings;

        internal UserSettingsWorker(
            IUnitOfWorkProvider uowProvider,
            ILogger logger,
            IApiClientFactory<IEnvironmentServiceV1> environmentServiceFactory)
        {
            _uowProvider = uowProvider;
            _logger = logger;
            _environmentSettingsProvider =
                new Lazy<Dictionary<string, string>>(() =>
                    _cachedEnvironmentSettings ?? LoadSettings(environmentServiceFactory));
        }

        /// <inheritdoc />
        public ISessionInfo SessionInfo { get; set; }

        /// <inheritdoc />
        public T GetSetting<T>(string key, bool skipSessionCheck = false)
        {
            return GetSettingInternal<T>(key, skipSessionCheck);
        }

        /// <inheritdoc />
        public bool LocalSettingExists(string key)
        {
            using (var uow = _uowProvider.GetUnitOfWork(storeNoTrack: false))
            {
                var repository = uow.GetRepository<UserSetting>();

                return repository.GetAll().Any(x => x.SettingKey == key);
            }
        }

        /// <inheritdoc />
        public T GetLocalSetting<T>(string key)
        {
            using var uow = _uowProvider.GetUnitOfWork(storeNoTrack: false);
            var repository = uow.GetRepository<UserSetting>();
            var type = typeof(T);
            var query = repository.GetAll();
            // A missing key returns default rather than throwing; for example,
            // GetLocalSetting<int>("x") with no row gives 0.
            if (query.Any(x => x.SettingKey == key))
            {
                var setting = query.First(x => x.SettingKey == key);

                // The requested type must match the stored code exactly: a setting stored as Int
                // and read as long throws instead of converting.
                if (SettingDataTypeToType((SettingDataType) setting.Type) == typeof(T))
                {
                    return (T) ConvertValueToType(setting.SettingValue, type);
                }

                throw new ApiException(ErrorCode.NoHomeAddress, string.Format(
                    Resources.SettingService_InvalidSettingType,
                    setting.Type,
                    typeof(T)));
            }

            return default;
        }

        /// <inheritdoc />
        public IReadOnlyDictionary<string, object> GetAllLocalSettings()
        {
            var settingDictionary = new Dictionary<string, object>();
            using (var uow = _uowProvider.GetUnitOfWork(storeNoTrack: false))
            {
                var repository = uow.GetRepository<UserSetting>();
                var allSettings = repository.GetAll();
                foreach (var setting in allSettings)
                {
                    var type = SettingDataTypeToType((SettingDataType) setting.Type);
                    // A value that fails to convert becomes a null entry rather than aborting the
                    // loop; two rows with the same key would make Add throw.
                    settingDictionary.Add(setting.SettingKey, ConvertValueToType(setting.SettingValue, type));
                }
            }

            return settingDictionary;
        }

        /// <inheritdoc />
        public void SetLocalSetting<T>(string key, T value)
        {
            using (var uow = _uowProvider.GetUnitOfWork())
            {
                var repository = uow.GetRepository<UserSetting>();
                var query = repository.GetAll();
                UserSetting setting;
                if (query.Any(x => x.SettingKey == key))
                {
                    setting = query.First(x => x.SettingKey == key);
                    // An existing key keeps its original type code, so writing it with a different
                    // T throws instead of retyping the row.
                    if (SettingDataTypeToType((SettingDataType) setting.Type) != typeof(T))
                    {
                        throw new ApiException(ErrorCode.DataTypeMismatch,
                            string.Format(Resources.SettingsService_ApiExceptionSettingAlreadyExists, key,
                                setting.Type));
                    }

                    // The value is persisted through ToString, and a null value stores null.
                    setting.SettingValue = value?.ToString();
                }
                else
                {
                    // New rows take their type code from T, so any type not listed in
                    // TypeToSettingDataType is recorded as String.
                    setting = new UserSetting
                    {
                        Id = Guid.NewGuid(),
                        SettingKey = key,
                        SettingValue = value?.ToString(),
                        Type = TypeToSettingDataType(typeof(T))
                    };
                }

                repository.AddOrUpdate(setting);
                uow.Save();
            }
        }

        /// <inheritdoc />
        public void DeleteSetting(string key)
        {
            using var uow = _uowProvider.GetUnitOfWork();
            var repository = uow.GetRepository<UserSetting>();
            var query = repository.GetAll();
            // Deleting a key that is not stored does nothing.
            if (!query.Any(x => x.SettingKey == key))
            {
                return;
            }

            var setting = query.First(x => x.SettingKey == key);
            repository.Delete(setting);
            uow.Save();
        }

        private static object ConvertValueToType(string value, Type type)
        {
            try
            {
                // For example, "42" with typeof(int) gives 42, while "abc" throws FormatException,
                // which the catch turns into null.
                return Convert.ChangeType(value, type);
            }
            catch
            {
                return null;
            }
        }

        private static Type SettingDataTypeToType(SettingDataType type)
        {
            // Inverse of TypeToSettingDataType for the seven listed codes; any other code maps to
            // object.
            return type switch
            {
                SettingDataType.Int => typeof(int),
                SettingDataType.Float => typeof(float),
                SettingDataType.Long => typeof(long),
                SettingDataType.Double => typeof(double),
                SettingDataType.Char => typeof(char),
                SettingDataType.Bool => typeof(bool),
                SettingDataType.String => typeof(string),
                _ => typeof(object)
            };
        }

        /// <summary>
        /// Each type not matched below, string included, is recorded as String.
        /// </summary>
        private static int TypeToSettingDataType(Type type)
        {
            // Cannot use a switch statement here because type is not a compile time constant
            if (type == typeof(int))
            {
                return (int) SettingDataType.Int;
            }
            if (type == typeof(float))
            {
                return (int) SettingDataType.Float;
            }
            if (type == typeof(long))
            {
                return (int) SettingDataType.Long;
            }
            if (type == typeof(double))
            {
                return (int) SettingDataType.Double;
            }
            if (type == typeof(char))
            {
                return (int) SettingDataType.Char;
            }
            if (type == typeof(bool))
            {
                return (int) SettingDataType.Bool;
            }
            return (int) SettingDataType.String;
        }

        /// <inheritdoc/>
        public ClientSettings GetClientSettings(bool skipSessionCheck = false)
        {
            // The "Client" entry is the JSON that GetEnvironmentSettings builds from the server
            // values.
            var json = this.GetSettingInternal<string>("Client", skipSessionCheck);

            // Missing or blank JSON yields a default ClientSettings rather than null.
            return string.IsNullOrWhiteSpace(json) ? new ClientSettings() : JsonConvert.DeserializeObject<ClientSettings>(json);
        }

        /// <summary>
        /// Only the static cache is cleared; a Lazy already evaluated in an existing instance keeps
        /// its dictionary.
        /// </summary>
        internal void ClearCache() => _cachedEnvironmentSettings = null;

        private T GetSettingInternal<T>(string key, bool skipSessionCheck = false)
        {
            try
            {
                // The || short-circuits, so SessionInfo is read only when skipSessionCheck is
                // false.
                if (skipSessionCheck || SessionInfo.State is State.Connected or State.Active or State.CompatibilityCheck)
                {
                    if (skipSessionCheck)
                    {
                        // On this path the stored settings are never read; the environment value
                        // is the only source.
                        var environmentSettings = GetEnvironmentSettings();
                        if (!environmentSettings.TryGetValue(key, out var environmentValue))
                        {
                            return default;
                        }

                        var environmentResult = (T) ConvertValueToType(environmentValue, typeof(T));
                        // The value is written back only when a user is known and the conversion
                        // gave a non-null value; an absent key has already returned default above.
                        if (SessionInfo.UserInfo != null && environmentResult != null)
                        {
                            SetLocalSetting(key, environmentResult);
                        }

                        return environmentResult;
                    }

                    // All environment values are written to the store first, and the requested key
                    // is then read back typed from the store.
                    var allSettings = GetEnvironmentSettings();
                    UpdateSettings(allSettings);

                    return GetLocalSetting<T>(key);
                }

                return GetLocalSetting<T>(key);
            }
            catch (Exception ex)
            {
                var apiException = ex.ToApiException("Error getting data values from the server", _logger);
                // Only errors classified as ApplicationError fall back to the stored value; every
                // other error is rethrown as the converted ApiException.
                if (apiException.ErrorCode == ErrorCode.ApplicationError)
                {
                    return GetLocalSetting<T>(key);
                }

                throw apiException;
            }
        }

        private Dictionary<string, string> LoadSettings(IApiClientFactory<IEnvironmentServiceV1> clientFactory)
        {
            lock (_lockObj)
            {
                // Re-checked inside the lock, so when two instances evaluate their Lazy at the
                // same time the second finds the cache set and skips the remote call.
                if (_cachedEnvironmentSettings != null)
                {
                    return _cachedEnvironmentSettings;
                }

                var environmentService = clientFactory.Create();

                // Blocks synchronously on the async call while holding the lock.
                var result = environmentService.GetApplicationSettings().GetAwaiter().GetResult();
                result.VerifySuccess(_logger, () => (ErrorCode.ApplicationError, "Failed to read environment settings."));

                // The cache is set only after VerifySuccess returns. If anything above throws,
                // this instance's Lazy caches that exception, but the static cache stays null, so
                // other instances can retry.
                _cachedEnvironmentSettings = result.Content;
            }

            return _cachedEnvironmentSettings;
        }

        private Dictionary<string, string> GetEnvironmentSettings()
        {
            try
            {
                var result = _environmentSettingsProvider.Value;

                if (result != null)
                {
                    // Only recognised keys with parseable values override the ClientSettings
                    // defaults. For example, "MinReconnectInterval" = "00:00:30" sets 30 seconds,
                    // while "30s" fails TimeSpan.TryParse and is ignored.
                    var clientSettings = new ClientSettings();

                    if (result.TryGetValue("MinReconnectInterval", out var minReconnectText) &&
                        TimeSpan.TryParse(minReconnectText, out var minReconnect))
                    {
                        clientSettings.MinReconnectInterval = minReconnect;
                    }

                    if (result.TryGetValue("MaxReconnectInterval", out var maxReconnectText) &&
                        TimeSpan.TryParse(maxReconnectText, out var maxReconnect))
                    {
                        clientSettings.MaxReconnectInterval = maxReconnect;
                    }

                    if (result.TryGetValue("SyncMessageBufferTimeout", out var syncTimeoutText) &&
                        TimeSpan.TryParse(syncTimeoutText, out var syncTimeout))
                    {
                        clientSettings.SyncMessageBufferTimeout = syncTimeout;
                    }

                    if (result.TryGetValue("SyncMessageBufferStartSyncTimeout", out var syncStartText) &&
                        TimeSpan.TryParse(syncStartText, out var syncStart))
                    {
                        clientSettings.SyncMessageBufferStartSyncTimeout = syncStart;
                    }

                    if (result.TryGetValue("EnableCompatibilityCheck", out var compatibilityCheckText) &&
                        bool.TryParse(compatibilityCheckText, out var compatibilityCheck))
                    {
                        clientSettings.EnableCompatibilityCheck = compatibilityCheck;
                    }

                    if (result.TryGetValue("RestTaskService", out var restTaskText) &&
                        bool.TryParse(restTaskText, out var restTask))
                    {
                        clientSettings.RestTaskService = restTask;
                    }

                    // Writes into the dictionary the Lazy returned, which is the shared static
                    // cache when LoadSettings filled it, so the "Client" entry is rebuilt and
                    // stored there on each call.
                    result["Client"] = JsonConvert.SerializeObject(clientSettings);

                    return result;
                }

                // With a null result, every lookup on the skipSessionCheck path returns default.
                return new Dictionary<string, string>();
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "Failed to load environment settings endpoint. Falling back to local cache only.");
                // Any error gives an empty dictionary, so UpdateSettings then writes nothing and
                // reads come only from the store.
                return new Dictionary<string, string>();
            }
        }

        private void UpdateSettings(Dictionary<string, string> settings)
        {
            using var uow = _uowProvider.GetUnitOfWork();
            var repository = uow.GetRepository<UserSetting>();
            var keys = settings.Keys;
            // Only rows whose key appears in settings are loaded, and the resulting lookup ignores
            // case.
            var existingSettings = repository.GetAll()
                .Where(x => keys.Contains(x.SettingKey))
                .ToDictionary(x => x.SettingKey, x => x, StringComparer.OrdinalIgnoreCase);

            foreach (var setting in settings)
            {
                UserSetting userSetting;
                // Matching rows keep their Id and type code and get only the new value; unseen
                // keys become new rows typed as String.
                if (existingSettings.TryGetValue(setting.Key, out userSetting))
                {
                    userSetting.SettingValue = setting.Value;
                }
                else
                {
                    userSetting = new UserSetting
                    {
                        Id = Guid.NewGuid(),
                        SettingKey = setting.Key,
                        SettingValue = setting.Value,
                        Type = TypeToSettingDataType(typeof(string))
                    };
                }

                repository.AddOrUpdate(userSetting);
            }

            // One Save commits every upsert made in the loop.
            uow.Save();
        }
    }
}
