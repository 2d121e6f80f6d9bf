/*
 * Contract for a preferences view model exposing save and close commands.
 */
using System.Windows.Input;

namespace TalraLio.Client.Module.Settings.ViewModel
{
    public interface IPreferencesViewModel
    {
        ICommand SaveCommand { get; }
        ICommand CloseCommand { get; }
    }
}
