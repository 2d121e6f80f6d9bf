/*
 * View model for the recorder page of the settings dialog. It holds one option, stored as the
 * local user setting OpenRecorderOnTop. Opening settings loads the stored value and clears
 * Modified. Changing the option sets Modified, which enables the save command, and saving writes
 * the value back and clears Modified again. While changes are unsaved, the close command cancels
 * the close.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Module.Recorder.Constants;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Recorder.ViewModel
{
    public class RecorderPreferencesViewModel : BindableBase, IRecorderPreferencesViewModel, ISettingsContentViewModel
    {
        private readonly IUserSettingsService _settingsService;
        private bool _modified;
        private DelegateCommand _saveCommand;
        private bool _bringToFront;
        private ICommand _closeCommand;

        public RecorderPreferencesViewModel(ISession session, IEventAggregator eventAggregator)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }

            _settingsService = session.GetService<IUserSettingsService>();

            eventAggregator.GetEvent<SettingsOpenedEvent>().Subscribe(SettingsOpened);
        }

        public bool Modified
        {
            get { return _modified; }
            set
            {
                // The save command exists only after SaveCommand is first read, hence the null
                // checks before its can-execute state and IsActive are refreshed.
                if (_modified != value)
                {
                    _modified = value;
                    OnPropertyChanged(() => Modified);
                    _saveCommand?.RaiseCanExecuteChanged();
                    if (_saveCommand != null)
                    {
                        _saveCommand.IsActive = value;
                    }
                }
            }
        }

        public bool BringToFront
        {
            get { return _bringToFront; }
            set
            {
                if (_bringToFront != value)
                {
                    _bringToFront = value;
                    OnPropertyChanged(() => BringToFront);
                    // Any real change marks the page as modified, including the change made when
                    // settings are loaded.
                    Modified = true;
                }
            }
        }

        public ICommand SaveCommand
        {
            get { return _saveCommand ?? (_saveCommand = new DelegateCommand(Save, () => Modified)); }
        }

        public ICommand CloseCommand
        {
            get { return _closeCommand ?? (_closeCommand = new DelegateCommand<CancelEventArgs>(Close)); }
        }

        private void SettingsOpened(SettingsOpenedEventArgs obj)
        {
            BringToFront = _settingsService.GetLocalSetting<bool>(UserSettingKeys.OpenRecorderOnTop);

            // Must come after the load, because assigning BringToFront above sets Modified to
            // true.
            Modified = false;
        }

        private void Save()
        {
            _settingsService.SetLocalSetting(UserSettingKeys.OpenRecorderOnTop, BringToFront);

            // Clearing Modified disables the save command until the option changes again.
            Modified = false;
        }

        private void Close(CancelEventArgs args)
        {
            // Cancels the close while changes are unsaved; once they are saved or the option is
            // unchanged, the close goes ahead.
            if (_modified)
            {
                args.Cancel = true;
            }
        }
    }
}
