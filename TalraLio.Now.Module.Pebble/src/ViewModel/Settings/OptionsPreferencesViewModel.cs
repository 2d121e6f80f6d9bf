/*
 * Backs the pebble options settings page. Refresh loads the current user's type, the locally
 * stored retain-author flag and the pebble window's UI settings into properties. The page edits
 * those properties, and Save writes them back, persists them through the settings helper and
 * publishes a window state change. Save writes into the UI settings object that Refresh loaded, so
 * Refresh must run first. The editable setters raise change notifications and mark the page
 * Modified, and Save clears that flag.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Commands;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.ViewModel;
using TalraLio.Now.Module.Pebble.Interfaces;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Windows;
using TalraLio.Now.Infrastructure.Events;


namespace TalraLio.Now.Module.Pebble.ViewModel.Settings
{
    public class OptionsPreferencesViewModel : SettingsViewModelBase, IOptionsPreferencesViewModel
    {
        private readonly IUISettingsHelper _settingsHelper;
        private bool _isDesktopAssistanceEnabled;
        private bool _isDesktopAssistanceOnTop;
        private bool _isPersistAuthorAllowed;
        private UISettings _uiSettings;
        private bool _isPersistedAuthorEnabled;
        private readonly IUserSettingsService _userSettingsService;
        private readonly ICurrentUserManager _currentUserManager;
        private WindowSize _iconSize;

        /// <summary>
        /// The user settings service is taken from the session once, here; the event aggregator is
        /// passed to the base class.
        /// </summary>
        public OptionsPreferencesViewModel(ISession session, IUISettingsHelper settingsHelper, ICurrentUserManager currentUserManager, IEventAggregator eventAggregator) : base(eventAggregator)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));

            if (settingsHelper == null)
                throw new ArgumentNullException(nameof(settingsHelper));

            if (currentUserManager == null)
                throw new ArgumentNullException(nameof(currentUserManager));

            _currentUserManager = currentUserManager;
            _settingsHelper = settingsHelper;
            _userSettingsService = session.GetService<IUserSettingsService>();
        }

        public WindowSize IconSize
        {
            get { return _iconSize; }
            set
            {
                // Skipping equal values keeps an unchanged assignment from raising a notification
                // or marking the page Modified.
                if (_iconSize == value) return;

                _iconSize = value;
                OnPropertyChanged(() => IconSize);
                Modified = true;
            }
        }

        public bool IsDesktopAssistanceEnabled
        {
            get { return _isDesktopAssistanceEnabled; }
            set
            {
                if (_isDesktopAssistanceEnabled == value) return;

                _isDesktopAssistanceEnabled = value;
                OnPropertyChanged(() => IsDesktopAssistanceEnabled);
                Modified = true;
            }
        }

        public bool IsDesktopAssistanceOnTop
        {
            get { return _isDesktopAssistanceOnTop; }
            set
            {
                if (_isDesktopAssistanceOnTop == value)
                    return;

                _isDesktopAssistanceOnTop = value;
                OnPropertyChanged(() => IsDesktopAssistanceOnTop);
                Modified = true;
            }
        }

        public bool IsPersistAuthorAllowed
        {
            get { return _isPersistAuthorAllowed; }
            set
            {
                // No Modified flag is set here, because Refresh derives this value from the user's
                // type and Save never stores it.
                _isPersistAuthorAllowed = value;
                OnPropertyChanged(() => IsPersistAuthorAllowed);
            }
        }

        public bool IsPersistedAuthorEnabled
        {
            get { return _isPersistedAuthorEnabled; }
            set
            {
                if (_isPersistedAuthorEnabled == value) return;
                _isPersistedAuthorEnabled = value;
                OnPropertyChanged(() => IsPersistedAuthorEnabled);
                Modified = true;
            }
        }

        protected override void Save(SaveSettingsEventArgs args)
        {
            // The retain-author flag is written even when IsPersistAuthorAllowed is false, and in
            // that case it holds whatever value it last had.
            _userSettingsService.SetLocalSetting("RetainPersistedAuthor", IsPersistedAuthorEnabled);
            _uiSettings.Maximized = IsDesktopAssistanceEnabled;
            _uiSettings.AlwaysOnTop = IsDesktopAssistanceOnTop;
            _uiSettings.WindowSize = IconSize;
            // The three assignments above change the object obtained in Refresh, and SaveAll is
            // called after them so that it sees the new values.
            _settingsHelper.SaveAll();

            // Enabled publishes Maximized and disabled publishes Minimized, matching how the flag
            // is stored in UISettings.Maximized.
            EventAggregator.GetEvent<WindowStateChangedEvent>().Publish(IsDesktopAssistanceEnabled ? WindowState.Maximized : WindowState.Minimized);
            Modified = false;
        }

        protected override void Refresh()
        {
            var user = _currentUserManager.CurrentUser;

            // A bit test: a persisted author is allowed only when the Generic flag is set in Type,
            // whatever other flags are present.
            IsPersistAuthorAllowed = ((UserType)user.Type & UserType.Generic) == UserType.Generic;
            // When it is not allowed, IsPersistedAuthorEnabled keeps its previous value and is not
            // read from the settings service.
            if (IsPersistAuthorAllowed)
            {
                IsPersistedAuthorEnabled = _userSettingsService.GetLocalSetting<bool>("RetainPersistedAuthor");
            }

            // This object is kept in _uiSettings, and Save writes into it later.
            _uiSettings = _settingsHelper.GetUISettingsForWindow(PelriRo.WindowPositioning.NowPebble);
            IsDesktopAssistanceEnabled = _uiSettings.Maximized;
            IsDesktopAssistanceOnTop = _uiSettings.AlwaysOnTop;
            IconSize = _uiSettings.WindowSize;
        }

        protected override void Unsubscribe()
        {
        }
    }
}
