/*
 * An immutable audio position and length, fixed at construction; no units are given here.
 */
namespace TalraLio.Client.Common.Infrastructure.ViewModel.Audio
{
    public class AudioTimelineModel
    {
        public AudioTimelineModel(int position, int length)
        {
            Position = position;
            Length = length;
        }

        public int Position { get; }

        public int Length { get; }
    }
}
