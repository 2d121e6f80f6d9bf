/*
 * A settings page that holds only the switch for turning off grid auto-scroll.
 */
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface ITaskGridPreferencesViewModel : ISettingsContentViewModel
    {
        bool DisableAutoScroll { get; set; }
    }
}
