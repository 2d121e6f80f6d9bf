/*
 * Keeps local settings as typed key-value pairs that can be checked, read, listed, set and
 * deleted. It also reads general settings and ClientSettings, where skipSessionCheck defaults to
 * false.
 */
using System.Collections.Generic;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Models;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface IUserSettingsService : IClientService
    {
        bool LocalSettingExists(string key);

        T GetLocalSetting<T>(string key);

        /// <summary>
        /// Values come back typed as object, so readers must cast them.
        /// </summary>
        IReadOnlyDictionary<string, object> GetAllLocalSettings();

        T GetSetting<T>(string key, bool skipSessionCheck = false);

        void SetLocalSetting<T>(string key, T value);

        void DeleteLocalSetting(string key);

        ClientSettings GetClientSettings(bool skipSessionCheck = false);
    }
}
