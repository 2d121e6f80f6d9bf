/*
 * Supplies the PCM format used for conversion and the target wave format.
 */
using TalraLio.Audio.Conversion.Interfaces;
using TalraLio.Interop2.SoltaRel;


namespace TalraLio.Devices.Olympus.Sync
{
    public interface IAudioFormatHelper
    {
        oaPcmFormat GetConversionPcmFormat();
        ITalraLioWaveFormat GetTargetAudioFormat();
    }
}
