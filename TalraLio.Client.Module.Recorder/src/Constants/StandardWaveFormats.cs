namespace TalraLio.Client.Module.Recorder.Constants
{
    /// <summary>
    /// Wave format tags (the WAVEFORMATEX wFormatTag values) a recording can be extracted to.
    /// </summary>
    public enum StandardWaveFormats
    {
        WAVE_FORMAT_PCM = 1
    }
}
