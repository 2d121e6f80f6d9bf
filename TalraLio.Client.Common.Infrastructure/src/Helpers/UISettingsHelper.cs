/*
 * Caches per-window UI settings loaded through the session's settings service, and falls back to
 * registered defaults when nothing can be loaded. A window's defaults must be registered before
 * its first GetUISettingsForWindow call, because that result is cached and later defaults never
 * reach it. SaveAll writes every cached entry back in one batch.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class UISettingsHelper : IUISettingsHelper
    {
        private readonly IUISettingsService _uiSettingsService;
        private readonly ILoggerService _loggerService;
        /// <summary>
        /// Holds the settings handed out so far, keyed by window id. Later calls return the same
        /// instance, so SaveAll persists whatever callers changed on it.
        /// </summary>
        private readonly Dictionary<Guid, UISettings> _uiSettings;
        private readonly Dictionary<Guid, UISettingDefaultBehaviour> _defaults;

        public UISettingsHelper(ISession session)
        {
            _uiSettingsService = session.GetService<IUISettingsService>();
            _loggerService = session.GetService<ILoggerService>();
            _uiSettings = new Dictionary<Guid, UISettings>();
            _defaults = new Dictionary<Guid, UISettingDefaultBehaviour>();
        }

        /// <summary>
        /// Only the first request for a window reaches the service, and later requests return the
        /// cached object.
        /// </summary>
        public UISettings GetUISettingsForWindow(Guid windowGuid)
        {
            if (!_uiSettings.ContainsKey(windowGuid))
            {
                var settings = GetSettingsOrCreate(windowGuid);
                _uiSettings[settings.Id] = settings;
            }
            
            return _uiSettings[windowGuid];
        }

        public void SaveAll()
        {
            // Skips the service call when no window has requested settings yet.
            if (_uiSettings.Count > 0)
            {
                _uiSettingsService.UpdateUISettings(_uiSettings.Values);
            }
        }

        public void RegisterDefaultSettings(Guid windowId, UISettingDefaultBehaviour defaultBehaviour)
        {
            // An empty id is rejected, and registering an id a second time replaces its earlier
            // default.
            if (windowId == Guid.Empty)
            {
                throw new ArgumentNullException(nameof(windowId));
            }
            
            if (defaultBehaviour == null)
            {
                throw new ArgumentNullException(nameof(defaultBehaviour));
            }

            _defaults[windowId] = defaultBehaviour;
        }

        private UISettings GetSettingsOrCreate(Guid windowId)
        {
            UISettings uiSettings = null;
            // Any exception from the service is logged as a warning and treated like a missing
            // entry, so the window still receives defaults.
            try
            {
                uiSettings = _uiSettingsService.GetById(windowId);
            }
            catch (Exception)
            {
                _loggerService.Warn($"It has not been possible to reteive UISettings for window {windowId}");
            }

            if (uiSettings == null)
            {
                // This UI settings have been deleted or never had a way to save.
                uiSettings = CreateUISettingsFromDefault(windowId);
            }

            return uiSettings;
        }

        private UISettings CreateUISettingsFromDefault(Guid windowId)
        {
            // Without a registered default only Id is set, and the other properties keep their
            // UISettings initial values.
            var uiSettings = new UISettings { Id = windowId };

            if (_defaults.ContainsKey(windowId))
            {
                uiSettings.WindowSize = _defaults[windowId].WindowSize;
                uiSettings.WindowX = _defaults[windowId].DefaultX;
                uiSettings.WindowY = _defaults[windowId].DefaultY;
                uiSettings.Height = _defaults[windowId].Height;
                uiSettings.Width = _defaults[windowId].Width;
                uiSettings.AlwaysOnTop = _defaults[windowId].AlwaysOnTop;
                uiSettings.Maximized = _defaults[windowId].Maximized;
            }

            return uiSettings;
        }
    }
}
