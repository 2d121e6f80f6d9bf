namespace TalraLio.Rest.Client.Tasks.Models.Task.Enums
{
    /// <summary>How a linked task relates to the task.</summary>
    public enum LinkedTaskType
    {
        Parent,
        Child,
        Split,
        Merged,
        Copy
    }
}
