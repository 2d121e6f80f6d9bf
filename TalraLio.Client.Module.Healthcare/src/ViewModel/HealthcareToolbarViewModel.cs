/*
 * Keeps the healthcare toggle and HealthcareEvent in step as a round trip: the command publishes
 * the property's current value, and the subscription writes each event's ToggledOn back into the
 * property, so a change published elsewhere also moves the toggle.
 */
using System;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Prism.Regions;
using TalraLio.Client.Infrastructure;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Module.Healthcare.Interfaces;
using Talralio.Client.Module.Healthcare.View;

namespace TalraLio.Client.Module.Healthcare.ViewModel
{
    /// <summary>
    /// Switches the hub in and out of healthcare mode: the toggle publishes HealthcareEvent, and
    /// every HealthcareEvent that turns the mode on shows the healthcare page in the content
    /// region (turning it off, the task list puts its grid back).
    /// </summary>
    public class HealthcareToolbarViewModel : BindableBase, IHealthcareToolbarViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IRegionManager _regionManager;
        private bool _isHealthcareChecked;
        private ICommand _toggleHealthcareCommand;

        public HealthcareToolbarViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
        {
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _regionManager = regionManager ?? throw new ArgumentNullException(nameof(regionManager));
            // The handler runs for every HealthcareEvent, including the one this view model's own
            // command publishes.
            _eventAggregator.GetEvent<HealthcareEvent>().Subscribe(OnHealthcareToggled);
        }

        public bool IsHealthcareChecked
        {
            get => _isHealthcareChecked;
            // SetProperty raises PropertyChanged only when the value differs, so the echo of a
            // self-published event leaves the binding quiet.
            set => SetProperty(ref _isHealthcareChecked, value);
        }

        /// <summary>
        /// Created on first read and cached, so every read returns the same command instance.
        /// </summary>
        public ICommand ToggleHealthcareCommand =>
            _toggleHealthcareCommand ?? (_toggleHealthcareCommand = new DelegateCommand(ToggleHealthcare));

        /// <summary>
        /// Takes no parameter: it relies on IsHealthcareChecked already holding the new state when
        /// the command runs.
        /// </summary>
        private void ToggleHealthcare() =>
            _eventAggregator.GetEvent<HealthcareEvent>().Publish(new HealthcareToggleEventArgs(IsHealthcareChecked));

        private void OnHealthcareToggled(HealthcareToggleEventArgs args)
        {
            IsHealthcareChecked = args.ToggledOn;
            // Turning the mode off navigates nothing here; the existence check keeps the region
            // indexer from failing before the content region is registered.
            if (args.ToggledOn && _regionManager.Regions.ContainsRegionWithName(RegionNames.ContentRegion))
            {
                _regionManager.Regions[RegionNames.ContentRegion].RequestNavigate(typeof(HealthcareWindowView).FullName);
            }
        }
    }
}
