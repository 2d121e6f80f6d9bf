/*
 * Drives the recorder section of a settings screen, which has a single page for audio and control
 * devices. Opening the first page or running the bound command asks the Prism region manager to
 * show that page's view in the settings content region. NavigateToFirstPage also sets the
 * selection flag, which raises change notification for bindings. IsVisible is fixed at true, so
 * this section always shows.
 */
using System;
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Infrastructure.Interfaces;
using TalraLio.Client.Module.Recorder.Interfaces;
using TalraLio.Client.Module.Recorder.View;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Module.Recorder.ViewModel
{
    public class RecorderSettingsNavigationViewModel : BindableBase, IRecorderSettingsNavigationViewModel, ISettingsNavigationViewModel
    {
        private readonly IRegionManager _regionManager;

        /// <summary>
        /// Built once and shared; its text is the view type's full name, which the navigation
        /// request uses as the target's name.
        /// </summary>
        private static readonly Uri AudioAndControlViewUri = new Uri(typeof(RecorderSettingsAudioControlView).FullName, UriKind.Relative);

        private ICommand _audioControlNavigateCommand;
        private bool _audioControlSelected;

        public RecorderSettingsNavigationViewModel(IRegionManager regionManager)
        {
            _regionManager = regionManager;
        }

        /// <summary>
        /// The command below only navigates, so the selection flag is set only along this path.
        /// </summary>
        public void NavigateToFirstPage()
        {
            NavigateToAudioAndControlDevices();
            IsAudioControlSelected = true;
        }

        public bool IsVisible => true;

        /// <summary>
        /// Created on first read and cached, so every binding gets the same command instance.
        /// </summary>
        public ICommand AudioControlNavigateCommand => this._audioControlNavigateCommand ??
                          (this._audioControlNavigateCommand = new DelegateCommand(NavigateToAudioAndControlDevices));

        public bool IsAudioControlSelected
        {
            get { return _audioControlSelected; }
            set
            {
                // Skipping equal values means calling NavigateToFirstPage twice raises the change
                // notification only once.
                if(_audioControlSelected == value) return;

                _audioControlSelected = value;
                OnPropertyChanged(() => IsAudioControlSelected);
            }
        }

        private void NavigateToAudioAndControlDevices()
        {
            // The request completes through NavigationComplete, which does nothing with the
            // result.
            _regionManager.RequestNavigate(SettingsRegionNames.ContentRegion, AudioAndControlViewUri, NavigationComplete);
        }
 
        private void NavigationComplete(NavigationResult result)
        {
        }

    }
}
