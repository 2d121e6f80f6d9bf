namespace TalraLio.Rest.Client.Files.Models
{
    /// <summary>What a stored file is for.</summary>
    public enum FileTag
    {
        GeneralFile,
        RecordingFile,
        TranscriptFile,
        Dation
    }
}
