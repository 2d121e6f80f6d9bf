/*
 * A view model for a settings page that edits one local flag, which stops automatic device
 * detection. Each time a SettingsOpenedEvent arrives, it loads the stored flag and clears the
 * modified state. Toggling DoNotShowAgain marks the page modified, which enables Save. Save writes
 * the flag back and clears the modified state again. Close blocks closing while unsaved changes
 * remain.
 */
namespace TalraLio.Client.Module.Devices.ViewModel
{
    using System;
    using System.ComponentModel;
    using System.Windows.Input;
    using TalraLio.Client.API;
    using TalraLio.Client.API.Services.Interfaces;
    using TalraLio.Client.Common.Infrastructure.Events;
    using TalraLio.Client.Common.Infrastructure.Helpers;
    using TalraLio.Client.Common.Infrastructure.Interfaces;
    using TalraLio.Client.Module.Devices.Constants;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Mvvm;
    using Microsoft.Practices.Prism.PubSubEvents;

    public class DeviceDetectionPreferencesViewModel : BindableBase, IDeviceDetectionPreferencesViewModel, ISettingsContentViewModel
    {
        private DelegateCommand _saveCommand;
        private DelegateCommand<CancelEventArgs> _closeCommand;
        private readonly IUserSettingsService _userSettingsService;
        private bool _modified;
        private bool _doNotShowAgain;

        public DeviceDetectionPreferencesViewModel(ISession session, IEventAggregator eventAggregator, IThreadOptionProvider threadOptionProvider)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            if (eventAggregator == null)
            {
                throw new ArgumentNullException(nameof(eventAggregator));
            }

            if (threadOptionProvider == null)
            {
                throw new ArgumentNullException(nameof(threadOptionProvider));
            }

            // The settings service is resolved once here, and both loading and saving go through
            // it.
            _userSettingsService = session.GetService<IUserSettingsService>();

            // This subscription is the only path that loads the stored value; until the event
            // fires, DoNotShowAgain stays false.
            eventAggregator.GetEvent<SettingsOpenedEvent>().Subscribe(OnSettingsOpened);
        }

        public bool DoNotShowAgain
        {
            get => _doNotShowAgain;
            set
            {
                if (_doNotShowAgain != value)
                {
                    _doNotShowAgain = value;
                    // Any change sets Modified, even toggling back to the stored value; it stays
                    // true until Save runs or settings are reopened.
                    Modified = true;
                    OnPropertyChanged(() => DoNotShowAgain);
                }
            }
        }

        public bool Modified
        {
            get => _modified;
            set
            {
                if (_modified != value)
                {
                    _modified = value;
                    OnPropertyChanged(() => Modified);
                }
                // _saveCommand only exists once SaveCommand has been read, so before then there is
                // nothing to notify. When it exists, CanExecuteChanged is raised on every
                // assignment, even if the value is unchanged.
                if (_saveCommand != null)
                {
                    _saveCommand.RaiseCanExecuteChanged();
                    _saveCommand.IsActive = value;
                }
            }
        }

        /// <summary>
        /// Built lazily on first access; CanExecute reads Modified, so Save is enabled only while
        /// changes are unsaved.
        /// </summary>
        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new DelegateCommand(Save, () => Modified));

        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand<CancelEventArgs>(Close));

        private void OnSettingsOpened(SettingsOpenedEventArgs args)
        {
            // Assigning the loaded value can itself set Modified to true, so Modified must be
            // reset afterwards; reversing these two lines would leave Save enabled after opening.
            DoNotShowAgain = _userSettingsService.GetLocalSetting<bool>(UserSettingKeys.StopAutomaticDeviceDetection);
            Modified = false;
        }

        private void Save()
        {
            _userSettingsService.SetLocalSetting(UserSettingKeys.StopAutomaticDeviceDetection, DoNotShowAgain);            
            // Clearing Modified disables Save and lets Close proceed without cancelling.
            Modified = false;
        }

        private void Close(CancelEventArgs args)
        {
            // Closing is simply cancelled while changes are unsaved; nothing is saved or discarded
            // here.
            if (_modified)
            {
                args.Cancel = true;
            }
        }
    }
}
