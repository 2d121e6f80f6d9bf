/*
 * Toolbar entry point to the settings window. OpenSettingsWindow runs through the inherited
 * OpenSettingsCommand while settings are enabled and raises SettingsPopupRequest with the resource
 * window title. The injected shell is exposed read-only through SettingsShell.
 */
using TalraLio.Client.Common.Infrastructure.ViewModel;
using TalraLio.Client.Module.Settings.View;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.Settings.ViewModel
{
    public class SettingsToolbarViewModel : SettingsViewModelBase, ISettingsToolbarViewModel
    {
        public SettingsToolbarViewModel(IEventAggregator eventAggregator, ISettingsShell shell) : base(eventAggregator)
        {
            SettingsShell = shell;
        }

        protected override void OpenSettingsWindow()
        {
            SettingsPopupRequest.Raise(new Notification {Title = Properties.Resources.SettingsWindowTitle});
        }

        public ISettingsShell SettingsShell { get; }
    }
}
