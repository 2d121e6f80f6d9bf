/*
 * Settings navigation view model extended with a command that opens the audio control page and a
 * flag showing whether that page is selected.
 */
using System.Windows.Input;
using TalraLio.Client.Infrastructure.Interfaces;

namespace TalraLio.Client.Module.Recorder.Interfaces
{
    public interface IRecorderSettingsNavigationViewModel : ISettingsNavigationViewModel
    {
        ICommand AudioControlNavigateCommand { get; }
        bool IsAudioControlSelected { get; }
    }
}
