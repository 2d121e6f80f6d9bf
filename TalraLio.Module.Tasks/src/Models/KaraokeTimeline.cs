/*
 * Karaoke data for one text: its timed words and the rendered text they belong to.
 */
namespace TalraLio.Module.Tasks.Models
{
    using System.Collections.Generic;

    public class KaraokeTimeline
    {
        public IEnumerable<KaraokeWord> Words { get; set; }

        public string RenderedText { get; set; }
    }
}
