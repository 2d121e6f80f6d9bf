/*
 * View model for an audio preferences panel with four numbered slots. Each slot pairs a read-only
 * AudioSettingsType with a settable double value.
 */
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Module.Recorder.Model;

namespace TalraLio.Client.Module.Recorder.Interfaces
{
    public interface IAudioPreferencesViewModel : IViewActivator
    {
        bool Visible { get; }
        ICommand ClosingCommand { get; }
        AudioSettingsType SettingsType1 { get; }
        AudioSettingsType SettingsType2 { get; }
        AudioSettingsType SettingsType3 { get; }
        AudioSettingsType SettingsType4 { get; }
        /// <summary>
        /// The values are settable while their types are read-only, so the view model alone fixes
        /// what each slot controls.
        /// </summary>
        double SettingsValue1 { get; set; }
        double SettingsValue2 { get; set; }
        double SettingsValue3 { get; set; }
        double SettingsValue4 { get; set; }
    }
}
