/*
 * Base for settings navigation entries. Its command asks the Prism region manager to navigate the
 * settings content region to SettingsViewUri and marks the entry selected. Derived classes set
 * SettingsViewUri, may control IsVisible and can override NavigationComplete.
 */
using System;
using TalraLio.Client.Common.Infrastructure.Commands;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.Regions;
using System.Windows.Input;

namespace TalraLio.Client.Common.Infrastructure.ViewModel
{
    public abstract class SettingsNavigationViewModelBase : BindableBase
    {
        private bool _isSelected;
        private ICommand _navigateCommand;
        protected readonly IRegionManager RegionManager;
        protected Uri SettingsViewUri;

        protected SettingsNavigationViewModelBase(IRegionManager regionManager)
        {
            RegionManager = regionManager;
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged(() => IsSelected);
            }
        }

        /// <summary>
        /// Created on first read and then reused, so bindings always see one command instance.
        /// </summary>
        public ICommand NavigationCommand => _navigateCommand ?? (_navigateCommand = new DelegateCommand(NavigateToFirstPage));

        private bool _isVisible;

        public virtual bool IsVisible
        {
            get { return _isVisible; }
            protected set
            {
                _isVisible = value;
                OnPropertyChanged(() => IsVisible);
            }
        }

        /// <summary>
        /// IsSelected is set as soon as the request is made, not when navigation finishes, and is
        /// set even when no URI is configured.
        /// </summary>
        public void NavigateToFirstPage()
        {
            NavigateToThisSettings();
            IsSelected = true;
        }

        /// <summary>
        /// Given to RequestNavigate as its callback, with the outcome of the navigation.
        /// </summary>
        protected virtual void NavigationComplete(NavigationResult result)
        {
            // Do nothing by default
        }

        private void NavigateToThisSettings()
        {
            if (SettingsViewUri == null)
            {
                return;
            }

            // This fires asynchronously
            RegionManager.RequestNavigate(SettingsRegionNames.ContentRegion, SettingsViewUri, NavigationComplete);
        }
    }
}
