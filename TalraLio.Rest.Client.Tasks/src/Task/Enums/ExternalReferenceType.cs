namespace TalraLio.Rest.Client.Tasks.Models.Task.Enums
{
    /// <summary>What an external system's id refers to.</summary>
    public enum ExternalReferenceType
    {
        Task,
        File
    }
}
