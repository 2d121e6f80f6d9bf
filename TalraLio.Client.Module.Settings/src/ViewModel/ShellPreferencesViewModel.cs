/*
 * Edits two local shell settings: hiding the hub when minimised and minimising the hub at startup.
 * Refresh loads both booleans from the user settings service, and each property setter marks the
 * view model Modified when its value changes. Save writes both values back under the same keys and
 * clears Modified. The key strings in Save and Refresh must stay identical, or saved values will
 * not be read back.
 */
using System;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Commands;
using TalraLio.Client.Common.Infrastructure.ViewModel;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Settings.ViewModel
{
    public class ShellPreferencesViewModel : TalraLio.Client.Common.Infrastructure.ViewModel.SettingsViewModelBase, IShellPreferencesViewModel
    {
        private readonly IUserSettingsService _userSettingsService;

        private bool _isHideHubOnMinimiseEnabled;

        private bool _isMinimiseHubOnStartupEnabled;

        public ShellPreferencesViewModel(ISession session, IEventAggregator eventAggregator) : base(eventAggregator)
        {
            // A null session is rejected here because GetService is called on it straight
            // afterwards.
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            _userSettingsService = session.GetService<IUserSettingsService>();
        }

        public bool IsHideHubOnMinimiseEnabled
        {
            get { return _isHideHubOnMinimiseEnabled;}
            set
            {
                // Assigning the current value is ignored, so no change notification is raised and
                // Modified is left as it was.
                if (_isHideHubOnMinimiseEnabled == value)
                {
                    return;   
                }
                
                _isHideHubOnMinimiseEnabled = value;
                OnPropertyChanged(() => IsHideHubOnMinimiseEnabled);
                Modified = true;
            }
        }

        public bool IsMinimiseHubOnStartupEnabled
        {
            get { return _isMinimiseHubOnStartupEnabled; }
            set
            {
                if (_isMinimiseHubOnStartupEnabled == value)
                {
                    return;
                }

                _isMinimiseHubOnStartupEnabled = value;
                OnPropertyChanged(() => IsMinimiseHubOnStartupEnabled);
                Modified = true;
            }
        }

        protected override void Save(SaveSettingsEventArgs args)
        {
            // Both values are written on every save, whether or not each one changed.
            _userSettingsService.SetLocalSetting("HideHubOnMinimise", IsHideHubOnMinimiseEnabled);

            _userSettingsService.SetLocalSetting("MinimiseHubOnStartup", IsMinimiseHubOnStartupEnabled);

            Modified = false;
        }

        protected override void Refresh()
        {
            // Values go through the property setters, so a loaded value that differs from the
            // current one raises change notification and sets Modified.
            IsHideHubOnMinimiseEnabled = _userSettingsService.GetLocalSetting<bool>("HideHubOnMinimise");

            IsMinimiseHubOnStartupEnabled = _userSettingsService.GetLocalSetting<bool>("MinimiseHubOnStartup");
        }
    }
}
