/*
 * Backs the ambient preferences page. It holds a default-to-ambient flag and a flag telling
 * whether ambient tasks may be created. Refresh loads the default flag from local user settings.
 * Save writes it back and announces it on the event aggregator. Eligibility is read when the
 * object is built and read again through the dispatcher whenever the user's rights change.
 */
using System;
using TalraLio.Client.API;
using TalraLio.Client.Common.Infrastructure.Commands;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Common.Infrastructure.ViewModel;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.API.Services.Interfaces;
using Microsoft.Practices.Prism.PubSubEvents;
using CommonServiceLocator;


namespace TalraLio.Client.Module.Settings.ViewModel
{
    /// <summary>
    /// Save and Refresh override hooks of SettingsViewModelBase, which also provides
    /// EventAggregator, Modified and OnPropertyChanged.
    /// </summary>
    internal class AmbientPreferencesViewModel : TalraLio.Client.Common.Infrastructure.ViewModel.SettingsViewModelBase, IAmbientPreferencesViewModel
    {
        private readonly IUserSettingsService _userSettingsService;
        private readonly IAmbientEligibilityHelper _ambientEligibilityHelper;
        private readonly IApplicationDispatcherWrapper _applicationDispatcherWrapper;

        private bool _hCDefaultToAmbient;
        private bool _isHCAmbientSubscribed;

        public AmbientPreferencesViewModel(ISession session, IEventAggregator eventAggregator, IAmbientEligibilityHelper ambientEligibilityHelper, IApplicationDispatcherWrapper applicationDispatcherWrapper) : base(eventAggregator)
        {
            // The session and helper are checked eagerly because the constructor immediately uses
            // both.
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (ambientEligibilityHelper == null)
            {
                throw new ArgumentNullException("ambientEligibilityHelper");
            }

            _applicationDispatcherWrapper = applicationDispatcherWrapper ?? throw new ArgumentNullException("applicationDispatcherWrapper");
            _ambientEligibilityHelper = ambientEligibilityHelper;
            _userSettingsService = session.GetService<IUserSettingsService>();
            // Initial eligibility snapshot; it is updated only through the rights-changed handler
            // below.
            _isHCAmbientSubscribed = _ambientEligibilityHelper.CanCreateAmbientTask();

            var userRightService = session.GetService<IUserRightService>();
            // Each rights change on the session re-evaluates eligibility.
            userRightService.RightsModified += UserRightService_RightsModified;
        }

        public bool HCDefaultToAmbient
        {
            get { return _hCDefaultToAmbient; }
            set
            {
                // Skips unchanged values, so no change notification fires and Modified is not set.
                if (_hCDefaultToAmbient == value)
                {
                    return;
                }

                _hCDefaultToAmbient = value;

                OnPropertyChanged(() => HCDefaultToAmbient);

                // Any real change sets Modified, including one made by Refresh. For example, a
                // field that is false with a stored true sets Modified to true after Refresh.
                Modified = true;
            }
        }

        public bool IsHCAmbientSubscribed
        {
            get { return _isHCAmbientSubscribed; }
            // Unlike HCDefaultToAmbient, changing this flag does not set Modified, so it never
            // triggers a save.
            set
            {
                if (_isHCAmbientSubscribed == value)
                {
                    return;
                }

                _isHCAmbientSubscribed = value;

                OnPropertyChanged(() => IsHCAmbientSubscribed);
            }
        }

        /// <summary>
        /// Stores the flag under the local key "HCDefaultToAmbient", then publishes the same value
        /// under the event key "IsAmbientDefaultDoubleClick". Modified is cleared only after both
        /// steps.
        /// </summary>
        protected override void Save(SaveSettingsEventArgs args)
        {
            //GeneralPreferences
            _userSettingsService.SetLocalSetting("HCDefaultToAmbient", HCDefaultToAmbient);

            //HealthcareAmbientSettings
            EventAggregator.GetEvent<HealthcareAmbientSettingsEvent>().Publish(
                new HealthcareAmbientSettingsEventArgs("IsAmbientDefaultDoubleClick", HCDefaultToAmbient));

            Modified = false;
        }

        protected override void Refresh()
        {
            HCDefaultToAmbient = _userSettingsService.GetLocalSetting<bool>("HCDefaultToAmbient");
        }

        /// <summary>
        /// Runs the eligibility update through the dispatcher wrapper, so the property change and
        /// its notification happen on the dispatcher rather than on the thread that raised the
        /// event.
        /// </summary>
        private void UserRightService_RightsModified(object sender)
        {
            _applicationDispatcherWrapper.Invoke(() =>
            {
                IsHCAmbientSubscribed = _ambientEligibilityHelper.CanCreateAmbientTask();
            });
        }
    }
}
