namespace TalraLio.Rest.Client.Tasks.Models.Task.Enums
{
    /// <summary>How communication with the external system is progressing.</summary>
    public enum ExternalReferenceState
    {
        Pending,
        InProgress,
        Completed,
        Failed
    }
}
