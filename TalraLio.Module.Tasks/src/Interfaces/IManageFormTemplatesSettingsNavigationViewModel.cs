using System.Windows.Input;
using TalraLio.Client.Infrastructure.Interfaces;

namespace TalraLio.Module.Tasks.Interfaces
{
    /// <summary>
    /// The settings navigation entry that opens the form template settings page
    /// (ManageFormTemplatesSettingsNavigationView's view model).
    /// </summary>
    public interface IManageFormTemplatesSettingsNavigationViewModel : ISettingsNavigationViewModel
    {
        bool IsSelected { get; set; }
        ICommand NavigationCommand { get; }
    }
}
