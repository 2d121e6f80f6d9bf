namespace TalraLio.Rest.Client.Tasks.Models.Task.Enums
{
    /// <summary>The state of a task in the tasks service.</summary>
    public enum TaskState
    {
        Draft,
        Active,
        Held,
        OnSpecificStep,
        Approving,
        Complete,
        Closed,
        AwaitingSplit,
        AwaitingSplitting,
        Split,
        FailedSplit,
        Merged,
        Archived,
        Deleted,
        // A recalled task goes back to the author's voice stage (018 Rest TaskServiceWrapper.Recall).
        TO_VOICE
    }
}
