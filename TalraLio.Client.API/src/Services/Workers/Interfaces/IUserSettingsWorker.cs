/*
 * Declares access to per-user settings: typed reads by key, which may skip the session check, and
 * a separate set of local settings that can be tested, read, listed and written.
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

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    /// <summary>
    /// The public surface of <see cref="UserSettingsWorker"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IUserSettingsWorker
    {
        ISessionInfo SessionInfo { get; set; }
        /// <summary>
        /// Generic over T, so the caller picks the type that the stored value is read as.
        /// </summary>
        T GetSetting<T>(string key, bool skipSessionCheck = false);
        bool LocalSettingExists(string key);
        T GetLocalSetting<T>(string key);
        /// <summary>
        /// The values are typed object and the dictionary is read-only, so callers change settings
        /// through SetLocalSetting.
        /// </summary>
        IReadOnlyDictionary<string, object> GetAllLocalSettings();
        void SetLocalSetting<T>(string key, T value);
        void DeleteSetting(string key);
        ClientSettings GetClientSettings(bool skipSessionCheck = false);
    }
}
