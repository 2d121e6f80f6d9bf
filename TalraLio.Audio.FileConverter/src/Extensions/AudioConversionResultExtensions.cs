using TalraLio.Audio.Conversion.Common;

namespace TalraLio.Audio.FileConverter.Extensions
{
    /// <summary>
    /// Reading a conversion result the way the recorder stores dictation lengths.
    /// </summary>
    public static class AudioConversionResultExtensions
    {
        /// <summary>
        /// The audio length in tenths of a second, truncated (12.5 s gives 125, 12.37 s gives 123).
        /// </summary>
        public static int AudioLengthInTenths(this IAudioConversionResult result)
        {
            return (int)(result.AudioLength.TotalSeconds * 10);
        }
    }
}
