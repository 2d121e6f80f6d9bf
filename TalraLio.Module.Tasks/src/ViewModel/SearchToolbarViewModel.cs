/*
 * Drives the search toggle through the event aggregator. The command publishes a SearchToggleEvent
 * with the opposite of the current state. The subscription to that same event sets Searching and,
 * when searching turns on, navigates the content region to the search grid view. A healthcare
 * toggle disables the command and forces Searching off.
 */
using System;
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Infrastructure;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Module.Tasks.View;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Module.Tasks.ViewModel
{
    public class SearchToolbarViewModel : BindableBase, ISearchToolbarViewModel
    {
        /// <summary>
        /// Navigation target: a relative URI made from SearchGridView's full type name.
        /// </summary>
        private static readonly Uri SearchGridUrl = new Uri(typeof(SearchGridView).FullName, UriKind.Relative);
        private readonly IEventAggregator _eventAggregator;
        private readonly IRegionManager _regionManager;
        private DelegateCommand _searchCommand;
        private bool _searching;
        private bool _isHealthcareChecked;

        public SearchToolbarViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
        {
            _eventAggregator = eventAggregator;
            _regionManager = regionManager;
            _eventAggregator.GetEvent<SearchToggleEvent>().Subscribe(OnSearchToggled);
            _eventAggregator.GetEvent<HealthcareEvent>().Subscribe(OnHealthcareToggled);
        }

        /// <summary>
        /// Built lazily once; it can't run while healthcare is checked (a healthcare toggle
        /// re-raises CanExecuteChanged).
        /// </summary>
        public ICommand SearchCommand => _searchCommand ?? (_searchCommand =
                                             new DelegateCommand(Search, () => !IsHealthcareChecked));

        private void Search()
        {
            // Does not change _searching here; the state flips only when OnSearchToggled receives
            // the published event, so every subscriber sees the same value.
            _eventAggregator.GetEvent<SearchToggleEvent>().Publish(new SearchToggleEventArgs(!_searching));
        }

        private void OnSearchToggled(SearchToggleEventArgs args)
        {
            Searching = args.ToggledOn;
            if (_searching)
            {
                // Navigates only when searching turns on; turning it off leaves the content region
                // unchanged.
                _regionManager.Regions[RegionNames.ContentRegion].RequestNavigate(SearchGridUrl);
            }
        }

        private void OnHealthcareToggled(HealthcareToggleEventArgs args)
        {
            IsHealthcareChecked = args.ToggledOn;
            // Re-evaluates the command's can-execute lambda, which reads IsHealthcareChecked, so
            // it must run after the property is set.
            _searchCommand?.RaiseCanExecuteChanged();
            // Forces Searching off without publishing SearchToggleEvent, so other subscribers to
            // that event are not told.
            if (IsHealthcareChecked)
                Searching = false;
        }

        public bool Searching
        {
            get => _searching;
            // SetProperty stores the value and raises change notification only when the value
            // differs.
            set => SetProperty(ref _searching, value);
        }
        public bool IsHealthcareChecked
        {
            get => _isHealthcareChecked;
            set => SetProperty(ref _isHealthcareChecked, value);
        }
    }
}
