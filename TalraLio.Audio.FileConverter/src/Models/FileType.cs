namespace TalraLio.Audio.FileConverter.Models
{
    /// <summary>
    /// The kinds of source file ConversionManager.ReadFileType tells apart.
    /// </summary>
    public enum FileType
    {
        Unknown,
        Selmeria,
        Dss,
        Ds2,
        Wav,
        Amr,
        Aiff,
        AiffIMA4,
        Caf,
        CafIMA4,
        Aac,
        MP3,
        Wma
    }
}
