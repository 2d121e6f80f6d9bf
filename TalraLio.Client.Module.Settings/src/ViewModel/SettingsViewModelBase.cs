/*
 * Base for view models that open the settings window. It owns the popup interaction request and an
 * OpenSettingsCommand that calls the derived OpenSettingsWindow. It also listens for
 * DisableClientFeatureEvent so the command can be turned off while settings are disabled.
 */
using TalraLio.Client.Common.Infrastructure.Events;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Settings.ViewModel
{
    public abstract class SettingsViewModelBase : BindableBase
    {
        private InteractionRequest<INotification> _settingsPopupRequest;
        private ICommand _openSettingsCommand;
        private bool _settingsDisabled;

        protected abstract void OpenSettingsWindow();

        protected SettingsViewModelBase(IEventAggregator eventAggregator)
        {
            eventAggregator.GetEvent<DisableClientFeatureEvent>().Subscribe(OnDisableClientFeature);
        }

        public InteractionRequest<INotification> SettingsPopupRequest
        {
            get { return _settingsPopupRequest ?? (_settingsPopupRequest = new InteractionRequest<INotification>()); }
        }

        public ICommand OpenSettingsCommand
        {
            // CanExecuteSettings is queried again each time RaiseCanExecuteChanged is called on
            // this command.
            get { return _openSettingsCommand ?? (_openSettingsCommand = new DelegateCommand(OpenSettingsWindow, CanExecuteSettings)); }
        }
        private bool CanExecuteSettings()
        {
            
            return !_settingsDisabled;
        }

        private void OnDisableClientFeature(DisableClientFeatureEventArgs args)
        {
            // Tests the Settings bit in a flags value. Features set to Settings plus another flag
            // disables the command, and a later event without the Settings bit enables it again.
            // The cast that follows relies on the getter creating a DelegateCommand, and calling
            // the getter also creates the command if it does not exist yet.
            _settingsDisabled = (args.Features & DisableFeatureFlags.Settings) == DisableFeatureFlags.Settings;
            ((DelegateCommand)OpenSettingsCommand).RaiseCanExecuteChanged();
        }
    }
}
