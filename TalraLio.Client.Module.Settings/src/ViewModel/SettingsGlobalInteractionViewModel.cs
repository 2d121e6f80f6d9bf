/*
 * Opens the settings window through a Prism interaction request and exposes the settings shell for
 * binding. OpenSettingsWindow runs through the inherited OpenSettingsCommand while settings are
 * not disabled, and it raises SettingsPopupRequest with a notification titled from the module
 * resources. The shell is stored as object and assigned once in the constructor, which also raises
 * change notification for it.
 */
using TalraLio.Client.Common.Infrastructure.Commands;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.ViewModel;
using TalraLio.Client.Module.Settings.View;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Settings.ViewModel
{
    public class SettingsGlobalInteractionViewModel : SettingsViewModelBase, ISettingsGlobalInteractionViewModel
    {
        private object _settingsShell;

        public SettingsGlobalInteractionViewModel(IEventAggregator eventAggregator, ISettingsShell settingsShell) : base(eventAggregator)
        {
            SettingsShell = settingsShell;
        }

        protected override void OpenSettingsWindow()
        {
            SettingsPopupRequest.Raise(new Notification {Title = Properties.Resources.SettingsWindowTitle});
        }

        public object SettingsShell
        {
            get { return _settingsShell; }
            private set
            {
                _settingsShell = value;
                OnPropertyChanged(() => SettingsShell);
            }
        }
    }
}
