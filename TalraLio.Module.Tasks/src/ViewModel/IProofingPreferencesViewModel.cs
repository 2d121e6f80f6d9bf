/*
 * Proofing settings page with change notification, exposing two karaoke toggles: audio
 * highlighting and scrolling to the highlight.
 */
using TalraLio.Client.Common.Infrastructure.Interfaces;
using System.ComponentModel;

namespace TalraLio.Module.Tasks.ViewModel
{
    public interface IProofingPreferencesViewModel : ISettingsContentViewModel, INotifyPropertyChanged
    {
        bool EnableKaraokeAudioHighlight { get; set; }
        bool EnableKaraokeScrollToHighlight { get; set; }
    }
}
