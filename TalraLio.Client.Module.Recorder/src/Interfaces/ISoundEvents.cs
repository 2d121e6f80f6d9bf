/*
 * Plays the sound for a given recorder sound event.
 */
namespace TalraLio.Client.Module.Recorder.Interfaces
{
    public interface ISoundEvents
    {
        void Play(SoundEvent soundEvent);
    }
}
