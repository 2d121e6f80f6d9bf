/*
 * Declares creating or opening wave streams over a source stream with security information, either
 * as full streams or as read-only or write-only views.
 */
using System.IO;
using TalraLio.Audio.Container.Selmeria.Models;

namespace TalraLio.Audio.Container.Selmeria.Interfaces
{
    public interface IWaveStreamProvider
    {
        IWaveStream New(Stream srcStream, SecurityInfo securityInfo, WaveFormatEx waveFormat);
        IWaveStream Open(Stream srcStream, SecurityInfo securityInfo);
        
        IWaveStreamWriter OpenWrite(Stream srcStream, SecurityInfo securityInfo, WaveFormatEx waveFormat = null);
        IWaveStreamReader OpenRead(Stream srcStream, SecurityInfo securityInfo);
    }
}
