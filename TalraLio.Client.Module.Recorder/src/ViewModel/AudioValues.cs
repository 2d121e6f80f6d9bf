/*
 * Holds the min, max and current device values of one audio setting.
 */
namespace TalraLio.Client.Module.Recorder.ViewModel
{
    internal class AudioValues
    {
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        public int CurrentValue { get; set; }
    }
}
