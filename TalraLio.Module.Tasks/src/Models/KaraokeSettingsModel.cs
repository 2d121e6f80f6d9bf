/*
 * Two switches for karaoke display: whether words are highlighted, and whether the view scrolls to
 * the highlight.
 */
namespace TalraLio.Module.Tasks.Models
{
    public class KaraokeSettingsModel
    {
        public bool KaraokeHighlightEnabled { get; set; }

        public bool KaraokeScrollToHighlightEnabled { get; set; }
    }
}
