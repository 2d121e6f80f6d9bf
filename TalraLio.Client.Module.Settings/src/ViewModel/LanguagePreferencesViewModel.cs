/*
 * Loads and saves the user's display language choice. Refresh reads the culture name from the user
 * config settings and turns it into two bindable values: whether to follow the Windows display
 * language, and which supported culture is selected. Save writes them back, storing an empty
 * culture name to mean "follow Windows", and sets the restart notification flag on the save
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Commands;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.ViewModel;

using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Settings.ViewModel
{
    public class LanguagePreferencesViewModel : TalraLio.Client.Common.Infrastructure.ViewModel.SettingsViewModelBase, ILanguagePreferencesViewModel
    {
        private readonly IUserService _userService;

        /// <summary>
        /// Starts out following Windows, which matches an empty culture name in the stored
        /// settings.
        /// </summary>
        private bool _useWindowsDisplayLanguage = true;

        private CultureInfo _selectedDisplayLanguage;

        private readonly IClientLanguageUtilities _languageUtilities;

        public LanguagePreferencesViewModel(ISession session, IEventAggregator eventAggregator, IClientLanguageUtilities languageUtilities) : base(eventAggregator)
        {
            _userService = session.GetService<IUserService>();
            _languageUtilities = languageUtilities;
        }

        protected override void Refresh()
        {
            try
            {
                // Any exception from reading the settings or building the culture is caught and
                // ignored. If the CultureInfo constructor throws for an unrecognised name,
                // UseWindowsDisplayLanguage has already been set to false and the selection keeps
                // its previous value.
                var settings = _userService.GetUserConfigSettings();

                if (!string.IsNullOrEmpty(settings.Culture))
                {
                    UseWindowsDisplayLanguage = false;

                    var language = new CultureInfo(settings.Culture);

                    // The stored culture is mapped through GetSupportedCulture rather than used
                    // directly, so the selection lines up with the SupportedLanguages list offered
                    // by DisplayLanguages.
                    SelectedDisplayLanguage = _languageUtilities.GetSupportedCulture(language);
                }
                else
                {
                    UseWindowsDisplayLanguage = true;
                    // Clearing the field makes the getter fall back to the supported form of the
                    // current UI culture.
                    SelectedDisplayLanguage = null;
                }
            }
            catch (Exception)
            {
            }

            // Raised in every case, so bindings update even when the setters saw no change or an
            // exception skipped them.
            OnPropertyChanged(() => SelectedDisplayLanguage);
            OnPropertyChanged(() => UseWindowsDisplayLanguage);
        }

        protected override void Save(SaveSettingsEventArgs args)
        {
            var settings = _userService.GetUserConfigSettings();

            if (!UseWindowsDisplayLanguage)
            {
                // Name is the culture identifier, such as "de-DE", which Refresh later passes back
                // to the CultureInfo constructor.
                settings.Culture = SelectedDisplayLanguage.Name;
            }
            else
            {
                settings.Culture = string.Empty;
            }

            _userService.SetUserConfigSettings(settings);

            // Every save sets this flag, whether or not the language changed.
            args.DisplayRestartNotification = true;

            Modified = false;
        }

        protected override void Unsubscribe()
        {
        }

        public bool UseWindowsDisplayLanguage
        {
            get { return _useWindowsDisplayLanguage; }
            set
            {
                if (value != _useWindowsDisplayLanguage)
                {
                    _useWindowsDisplayLanguage = value;
                    OnPropertyChanged(() => UseWindowsDisplayLanguage);
                    Modified = true;
                }
            }
        }

        public List<CultureInfo> DisplayLanguages => _languageUtilities.SupportedLanguages;

        public CultureInfo SelectedDisplayLanguage
        {
            // When nothing is selected, this reports the supported culture that matches the
            // current UI culture, so the UI shows the language in use.
            get { return _selectedDisplayLanguage ?? _languageUtilities.GetSupportedCulture(CultureInfo.CurrentUICulture); }
            set
            {
                // Equals handles null on either side, so clearing a selection also counts as a
                // change and sets Modified.
                if (!Equals(_selectedDisplayLanguage, value))
                {
                    _selectedDisplayLanguage = value;
                    OnPropertyChanged(() => SelectedDisplayLanguage);
                    Modified = true;
                }
            }
        }
    }
}
