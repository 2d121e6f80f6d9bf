namespace TalraLio.Rest.Client.Tasks.Models.Workflow
{
    /// <summary>The group under which a workflow step option is shown.</summary>
    public enum WorkflowStepOptionType
    {
        Standard,
        Submit,
        Return,
        Complete
    }
}
