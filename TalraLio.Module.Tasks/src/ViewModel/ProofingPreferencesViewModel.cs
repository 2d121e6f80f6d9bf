/*
 * Edits two local karaoke proofing preferences on a settings page. Refresh loads them from the
 * user settings service, the property setters track Modified, and Save writes both keys back and
 * clears Modified. Switching audio highlight on or off also sets scroll-to-highlight to the same
 * value.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Commands;
using TalraLio.Client.Common.Infrastructure.ViewModel;
using Microsoft.Practices.Prism.PubSubEvents;
using System.Linq.Expressions;

namespace TalraLio.Module.Tasks.ViewModel
{
    public class ProofingPreferencesViewModel : SettingsViewModelBase, IProofingPreferencesViewModel
    {
        private readonly IUserSettingsService _userSettingsService;

        private bool _enableKaraokeAudioHighlight;
        private bool _enableKaraokeScrollToHighlight;
        
        public ProofingPreferencesViewModel(ISession session, IEventAggregator eventAggregator) : base(eventAggregator)
        {
            _userSettingsService = session.GetService<IUserSettingsService>();
        }

        protected override void Refresh()
        {
            // Audio highlight is loaded first because its setter copies its value into
            // scroll-to-highlight, and the next line then restores the stored scroll value.
            // Example: stored true and false gives true, then true, then false. Loading through
            // the setters sets Modified whenever a loaded value differs from the current field.
            EnableKaraokeAudioHighlight = _userSettingsService.GetLocalSetting<bool>("KaraokeAudioHighlight");
            EnableKaraokeScrollToHighlight = _userSettingsService.GetLocalSetting<bool>("KaraokeScrollToHighlight");
        }

        protected override void Unsubscribe()
        {
        }

        protected override void Save(SaveSettingsEventArgs args)
        {
            _userSettingsService.SetLocalSetting("KaraokeAudioHighlight", _enableKaraokeAudioHighlight);
            _userSettingsService.SetLocalSetting("KaraokeScrollToHighlight", _enableKaraokeScrollToHighlight);
            // The stored values now match the fields.
            Modified = false;
        }

        public bool EnableKaraokeAudioHighlight
        {
            get => _enableKaraokeAudioHighlight;
            set
            {
                if (!Equals(_enableKaraokeAudioHighlight, value))
                {
                    Modified = true;
                    _enableKaraokeAudioHighlight = value;
                    // The cascade goes through the scroll property's setter, so it marks Modified
                    // and raises its change only when the value differs.
                    EnableKaraokeScrollToHighlight = value;
                    OnPropertyChanged(() => EnableKaraokeAudioHighlight);
                }
            }
        }

        public bool EnableKaraokeScrollToHighlight
        {
            get => _enableKaraokeScrollToHighlight;
            set
            {
                if (!Equals(_enableKaraokeScrollToHighlight, value))
                {
                    Modified = true;
                    _enableKaraokeScrollToHighlight = value;
                    OnPropertyChanged(() => EnableKaraokeScrollToHighlight);
                }
            }
        }
    }
}
