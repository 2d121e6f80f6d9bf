/*
 * Builds the client's feature switches: six are always on, while group tasks and developer tools
 * are read from application settings with false passed as the default.
 */
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Client.Common.Configuration;

namespace TalraLio.Client.API.Services.Workers
{
    public class SystemSettingsWorker : ISystemSettingsWorker
    {
        /// <summary>
        /// These keys name the application settings read below; both features fall back to false.
        /// </summary>
        internal const string GroupTasksFeatureKey = "EnableGroupTasks";
        internal const string DevToolsFeatureKey = "EnableDevTools";
        private readonly IConfigEditor _configEditor;

        public SystemSettingsWorker(IConfigEditor configEditor)
        {
            _configEditor = configEditor;
        }

        public FeaturesConfiguration GetFeaturesConfiguration()
        {            
            // A new object is built on every call, and nothing is cached here, so each call reads
            // the two settings again.
            return new FeaturesConfiguration
            {
                CalendarDropdownIcon = true,
                CommandBar = true,
                Comments = true,
                Print = true,
                WorkTypeHeader = true,
                WorkTypeSearch = true,
                EnableGroupTasks = _configEditor.GetAppSetting(GroupTasksFeatureKey, false),
                EnableDevTools = _configEditor.GetAppSetting(DevToolsFeatureKey, false), 
            };
        }
    }
}
