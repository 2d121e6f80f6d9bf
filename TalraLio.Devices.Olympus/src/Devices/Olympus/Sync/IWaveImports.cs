/*
 * Reads wave-file facts: duration as int, audio data length and data offset as longs through out
 * parameters, and the WaveFormatEx header.
 */
using TalraLio.Audio.FileConverter.Structures;

namespace TalraLio.Devices.Olympus.Sync
{
    public interface IWaveImports
    {
        int GetWaveFileDuration(string fileName);
        void GetWaveFileDataLengths(string filename, out long audioDataLength, out long dataOffset);
        WaveFormatEx GetWaveFormat(string filename);
    }
}
