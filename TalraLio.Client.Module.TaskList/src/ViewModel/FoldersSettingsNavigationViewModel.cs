/*
 * Provides the navigation entry for the folder settings page. It asks the Prism region manager to
 * show that view in the settings content region. Navigation runs when the command fires or when
 * NavigateToFirstPage is called. Only NavigateToFirstPage also marks the entry as selected.
 */
namespace TalraLio.Client.Module.TaskList.ViewModel
{
    using System;
    using System.Linq.Expressions;
    using System.Windows.Input;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Mvvm;
    using Microsoft.Practices.Prism.Regions;

    using TalraLio.Client.Common.Infrastructure;
    using View;

    public class FoldersSettingsNavigationViewModel : BindableBase, IFoldersSettingsNavigationViewModel
    {
        private readonly IRegionManager _regionManager;
        private ICommand _foldersNavigateCommand;
        private bool _isFoldersSelected;

        /// <summary>
        /// The view's full type name, used as a relative URI, serves as the navigation target name.
        /// </summary>
        private static readonly Uri FoldersSettingsViewUri = new Uri(typeof(FoldersSettingsView).FullName, UriKind.Relative);

        public FoldersSettingsNavigationViewModel(IRegionManager regionManager)
        {
            this._regionManager = regionManager;
        }

        public void NavigateToFirstPage()
        {
            this.NavigateToFoldersSettings();
            // Selection is set after navigation has been requested; the setter raises notification
            // even when the value is unchanged.
            this.IsFoldersSelected = true;
        }

        public bool IsFoldersSelected
        {
            get { return _isFoldersSelected; }
            set
            {
                _isFoldersSelected = value;
                OnPropertyChanged(() => IsFoldersSelected);
            }
        }

        public ICommand FoldersNavigationCommand
        {
            get
            {
                // Created on first access and reused on every later read.
                return _foldersNavigateCommand ?? (_foldersNavigateCommand = new DelegateCommand(this.NavigateToFoldersSettings));
            }
        }

        public bool IsVisible
        {
            get
            {
                // Always true, so this entry is never hidden.
                return true;
            }
        }

        private void NavigateToFoldersSettings()
        {
            // The result is passed to NavigationComplete, which takes no action on it.
            _regionManager.RequestNavigate(SettingsRegionNames.ContentRegion, FoldersSettingsViewUri, NavigationComplete);
        }

        private void NavigationComplete(NavigationResult result)
        {
        }
    }
}
