/*
 * One timed word of a karaoke timeline, with its start and end positions, an id and its text.
 */
namespace TalraLio.Module.Tasks.Models
{
    public class KaraokeWord
    {
        public double Start { get; set; }

        public double End { get; set; }

        public int Id { get; set; }

        public string Content { get; set; }
    }
}
