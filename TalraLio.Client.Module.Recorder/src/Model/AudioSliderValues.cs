/*
 * Slider range from 0 to 1, so 20 large steps of 0.05 or 100 small steps of 0.01 span it.
 */
namespace TalraLio.Client.Module.Recorder.Model
{
    public static class AudioSliderValues
    {
        public const double MaxValue = 1d;
        public const double MinValue = 0d;

        public const double SmallStep = 0.01d;
        public const double LargeStep = 0.05d;
    }
}
