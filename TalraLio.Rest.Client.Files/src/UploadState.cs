namespace TalraLio.Rest.Client.Files.Models
{
    /// <summary>How far a file's content has been uploaded.</summary>
    public enum UploadState
    {
        Pending,
        InProgress,
        Completed,
        Failed
    }
}
