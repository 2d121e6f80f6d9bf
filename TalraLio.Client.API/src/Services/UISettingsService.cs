/*
 * Saves updated UI settings through a dedicated worker. It refuses a null collection and reports
 * any worker failure as an ApiException whose message includes the original error text.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;

using ModelUISettings = TalraLio.Client.API.Model.UISettings;

namespace TalraLio.Client.API.Services
{
    internal class UISettingsService : BaseService<UISettings, ModelUISettings>, IUISettingsService
    {
        private readonly IUISettingsWorker _uiSettingsWorker;

        public UISettingsService(IUISettingsWorker uiSettingsWorker, System.Threading.Tasks.TaskFactory taskFactory)
            : base(uiSettingsWorker, taskFactory)
        {
            _uiSettingsWorker = uiSettingsWorker;
        }

        public void UpdateUISettings(IEnumerable<ModelUISettings> settings)
        {
            if (settings == null)
            {
                // Thrown before the try block, so this ArgumentNullException reaches the caller as
                // it is rather than being wrapped.
                throw new ArgumentNullException("settings");
            }

            try
            {
                _uiSettingsWorker.Update(settings);
            }
            catch (Exception e)
            {
                // Every worker exception, including an ApiException, is replaced by a new
                // ApiException that carries over only the original message.
                throw new ApiException("Failed to update UI settings: " + e.Message);
            }
        }
    }
}
