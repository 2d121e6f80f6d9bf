namespace TalraLio.Client.Module.Devices.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Input;

    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Mvvm;
    using Microsoft.Practices.Prism.Regions;

    using TalraLio.Client.API;
    using TalraLio.Client.API.Services.Interfaces;
    using TalraLio.Client.Infrastructure.Interfaces;
    using TalraLio.Client.Module.Devices.Interfaces;
    using TalraLio.Client.Module.Devices.View;
    using TalraLio.Client.Common.Infrastructure;
    using NetCommon;

    /// <summary>
    /// Encapsulation of the data and commands for the 'Settings' panel in the 'Settings' module
    /// </summary>
    public class PortableDeviceSettingsNavigationViewModel : BindableBase, IPortableDeviceSettingsNavigationViewModel
    {
        /// <summary>
        /// Contstant for the view to navigate to
        /// </summary>
        private static readonly Uri PortableDeviceViewUri = new Uri(typeof(PortableDeviceSettingsView).FullName, UriKind.Relative);

        /// <summary>
        /// Contains a reference to the region manager
        /// </summary>
        private readonly IRegionManager _regionManager;

        /// <summary>
        /// Contains the field for the PortableDeviceNavigateCommand property
        /// </summary>
        private ICommand _portableDeviceNavigateCommand;

        /// <summary>
        /// Contains the field for the IsPortableDeviceSelected property
        /// </summary>
        private bool _portableDeviceSelected;

        /// <summary>
        /// Used to determine if the current user has the rights for the portable devices setting
        /// </summary>
        private readonly IUserRightService _userRightService;

        /// <summary>
        /// Backs IsPortableDeviceAvailable and drives whether the portable device settings entry is
        /// shown.
        /// </summary>
        private bool _isPortableDeviceAvailable;

        /// <summary>
        /// Initializes a new instance of the <see cref="PortableDeviceSettingsNavigationViewModel"/> class.
        /// </summary>
        /// <param name="regionManager">
        /// The region Manager.
        /// </param>
        /// <param name="session">
        /// The session.
        /// </param>
        public PortableDeviceSettingsNavigationViewModel(IRegionManager regionManager, ISession session)
        {
            // Keeps the region manager so navigation requests go to the settings content region.
            _regionManager = regionManager;
            // The rights service comes from the session, so availability follows that session's
            // signed-in user.
            _userRightService = session.GetService<IUserRightService>();
            // Subscribed before the first check so any later rights change re-evaluates whether
            // the entry is shown.
            _userRightService.RightsModified += OnUserRightsChanged;
            // Sets the starting visibility; after this only OnUserRightsChanged updates it.
            IsPortableDeviceAvailable = UserHasRightsForPortableDevice();
        }

        #region Public Methods

        /// <summary>
        /// Navigate to the first visible page of the module
        /// </summary>
        public void NavigateToFirstPage()
        {
            // Navigation is requested first, then the entry is marked selected so the highlighted
            // item matches the page being opened.
            NavigateToPortableDevice();
            IsPortableDeviceSelected = true;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether is visible.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                // Always true; whether the portable device entry is shown is governed by
                // IsPortableDeviceAvailable, not by this property.
                return true;
            }
        }

        /// <summary>
        /// Gets the PortableDeviceNavigateCommand used to navigate to the PortableDeviceSettingsView
        /// </summary>
        public ICommand PortableDeviceNavigateCommand
        {
            get
            {
                // Created on first access and reused afterwards, so bindings always get the same
                // command instance.
                return _portableDeviceNavigateCommand ?? (_portableDeviceNavigateCommand = new DelegateCommand(NavigateToPortableDevice));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is portable device selected.
        /// </summary>
        public bool IsPortableDeviceSelected
        {
            get
            {
                return _portableDeviceSelected;
            }
            set
            {
                // Notifies only on a real change, so setting the same value raises no
                // PropertyChanged.
                if (_portableDeviceSelected != value)
                {
                    _portableDeviceSelected = value;
                    OnPropertyChanged(() => IsPortableDeviceSelected);
                }
            }
        }

        /// <summary>
        /// A value indicating whether the portable device settings should be shown.
        /// </summary>
        public bool IsPortableDeviceAvailable
        {
            get
            {
                return _isPortableDeviceAvailable;
            }
            private set
            {
                // Notifies only on a real change; the setter is private so only the rights checks
                // can change it.
                if (_isPortableDeviceAvailable != value)
                {
                    _isPortableDeviceAvailable = value;
                    OnPropertyChanged(() => IsPortableDeviceAvailable);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Command implementation for PortableDeviceNavigateCommand, which navigates to the PortableDeviceSettingsView
        /// </summary>
        private void NavigateToPortableDevice()
        {
            // The view is resolved by its full type name in the settings content region; the
            // callback ignores the result.
            _regionManager.RequestNavigate(SettingsRegionNames.ContentRegion, PortableDeviceViewUri, NavigationComplete);
        }

        /// <summary>
        /// Navigation complete method
        /// </summary>
        /// <param name="result">
        /// Navigation result 
        /// </param>
        private void NavigationComplete(NavigationResult result)
        {
        }

        /// <summary>
        /// Sets the property when the rights are changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        private void OnUserRightsChanged(object sender)
        {
            // Recomputed on every rights change, so the entry appears or disappears while the
            // screen is open.
            IsPortableDeviceAvailable = UserHasRightsForPortableDevice();
        }

        /// <summary>
        /// Checks to see whether the current user has the rights to use portable device settings.
        /// </summary>
        /// <returns> Whether the user has the rights for portable device settings. </returns>
        private bool UserHasRightsForPortableDevice()
        {
            // Availability depends on the service's judgement of these three rights for the
            // current user; changing the list changes who sees the entry.
            return _userRightService.UserHasSubsetOfRights(
                new List<Guid>
                {
                    PelriRo.UserRights.FileImport,
                    PelriRo.UserRights.SubmitOnBehalfOf,
                    PelriRo.UserRights.ImportVoiceTasksOnBehalfOfAnyUser
                });
        }

        #endregion
    }
}
