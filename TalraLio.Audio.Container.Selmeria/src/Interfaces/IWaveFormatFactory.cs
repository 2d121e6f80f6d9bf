/*
 * Declares building a wave format description for a given format tag.
 */
using TalraLio.Audio.Container.Selmeria.Models;

namespace TalraLio.Audio.Container.Selmeria.Interfaces
{
    public interface IWaveFormatFactory
    {
        WaveFormatEx Create(FormatTag formatTag);
    }
}
