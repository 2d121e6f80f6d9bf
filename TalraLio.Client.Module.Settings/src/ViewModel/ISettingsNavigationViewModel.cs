/*
 * Extends the infrastructure interface of the same name, written fully qualified because the names
 * clash, adding change notification, a navigation command and a selection flag.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace TalraLio.Client.Module.Settings.ViewModel
{
    public interface ISettingsNavigationViewModel : TalraLio.Client.Infrastructure.Interfaces.ISettingsNavigationViewModel, INotifyPropertyChanged
    {
        ICommand NavigationCommand { get; }
        bool IsSelected { get; set; }
    }
}
