/*
 * Maps a FormatTag to a fresh WaveFormatEx for a new container's wave header. GSM and OPUS each
 * get their own format, and every other value falls through to the PCM default.
 */
using TalraLio.Audio.Container.Selmeria.Interfaces;
using TalraLio.Audio.Container.Selmeria.Models;

namespace TalraLio.Audio.Container.Selmeria.Managers
{
    /// <summary>
    /// The dictation formats: 16 kHz mono 16-bit PCM, GSM 6.10 at 8 kHz, and Opus (tag 57357 with
    /// a 10-byte extra block) at 16 kHz mono.
    /// </summary>
    public class WaveFormatFactory : IWaveFormatFactory
    {
        public WaveFormatEx Create(FormatTag formatTag)
        {
            switch (formatTag)
            {
                case FormatTag.GSM:
                    // One 65-byte block per BlockAlign. The two extra bytes match Size = 2, since
                    // ToBytes writes exactly Size extra bytes.
                    return new WaveFormatEx
                    {
                        FormatTag = 0x31, Channels = 1, SamplesPerSec = 8000, AvgBytesPerSec = 1625,
                        BlockAlign = 65, BitsPerSample = 0, Size = 2, ExtraData = new byte[] { 0x40, 0x01 }
                    };
                case FormatTag.OPUS:
                    // ExtraData is ten zero bytes so that it fills the Size = 10 extra block.
                    return new WaveFormatEx
                    {
                        FormatTag = 57357, Channels = 1, SamplesPerSec = 16000, AvgBytesPerSec = 2000,
                        BlockAlign = 1, BitsPerSample = 16, Size = 10, ExtraData = new byte[10]
                    };
                default:
                    // The PCM rates follow from 16000 samples × 2 bytes = 32000 bytes a second,
                    // with BlockAlign 2 for one mono 16-bit sample.
                    return new WaveFormatEx
                    {
                        FormatTag = 1, Channels = 1, SamplesPerSec = 16000, AvgBytesPerSec = 32000,
                        BlockAlign = 2, BitsPerSample = 16, Size = 0
                    };
            }
        }
    }
}
