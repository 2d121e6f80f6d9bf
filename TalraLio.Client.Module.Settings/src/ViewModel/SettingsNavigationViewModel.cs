/*
 * Drives the settings navigation pane. It sets the URIs for the preferences and about pages and
 * navigates the content region to the about page on command. It also keeps IsVisible in step with
 * whether the preferences region holds any views. Because that region may be created after this
 * view model, it watches the region collection and attaches to the region's views once the region
 * exists.
 */
using System;
using System.Linq;
using System.Collections.Specialized;
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.ViewModel;
using TalraLio.Client.Module.Settings.View;

using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Module.Settings.ViewModel
{
    public class SettingsNavigationViewModel : SettingsNavigationViewModelBase, ISettingsNavigationViewModel
    {
        /// <summary>
        /// Set once the preferences views handler is attached, so repeated region changes do not
        /// attach it again.
        /// </summary>
        private bool _subscribed;

        private bool _isAboutSelected;

        private ICommand _aboutNavigateCommand;

        /// <summary>
        /// NavigateToAboutPage does nothing while this is null.
        /// </summary>
        protected Uri AboutSettingsViewUri;

        public SettingsNavigationViewModel(IRegionManager regionManager) : base(regionManager)
        {
            // Views are addressed by relative URIs built from their full type names.
            SettingsViewUri = new Uri(typeof(PreferencesView).FullName, UriKind.Relative);
            AboutSettingsViewUri = new Uri(typeof(AboutView).FullName, UriKind.Relative);

            RegionManager.Regions.CollectionChanged += RegionsOnCollectionChanged;

            SubscribeToPreferencesRegionChanges();

            UpdateIsVisible();
        }

        private void SubscribeToPreferencesRegionChanges()
        {
            if (!_subscribed && RegionManager.Regions.ContainsRegionWithName(SettingsRegionNames.PreferencesRegion))
            {
                RegionManager.Regions[SettingsRegionNames.PreferencesRegion].Views.CollectionChanged += PreferencesViewsChanged;
                _subscribed = true;
            }
        }

        private void RegionsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            SubscribeToPreferencesRegionChanges();

            UpdateIsVisible();
        }

        private void UpdateIsVisible()
        {
            // While the preferences region does not exist, IsVisible keeps its current value. Once
            // the region exists, IsVisible is true only if it holds at least one view.
            if(RegionManager.Regions.ContainsRegionWithName(SettingsRegionNames.PreferencesRegion))
                IsVisible = RegionManager.Regions[SettingsRegionNames.PreferencesRegion].Views != null && RegionManager.Regions[SettingsRegionNames.PreferencesRegion].Views.Any();
        }

        private void PreferencesViewsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateIsVisible();
        }

        public bool IsAboutSelected
        {
            get { return _isAboutSelected; }
            set
            {
                _isAboutSelected = value;
                OnPropertyChanged(() => IsAboutSelected);
            }
        }

        public ICommand AboutNavigationCommand
        {
            get { return _aboutNavigateCommand ?? (_aboutNavigateCommand = new DelegateCommand(NavigateToAboutPage)); }
        }

        public void NavigateToAboutPage()
        {
            if (AboutSettingsViewUri == null)
            {
                return;
            }

            RegionManager.RequestNavigate(SettingsRegionNames.ContentRegion, AboutSettingsViewUri, NavigationComplete);
            // Set right after the request rather than in the NavigationComplete callback, so it
            // becomes true even before navigation finishes.
            IsAboutSelected = true;
        }
    }
}
