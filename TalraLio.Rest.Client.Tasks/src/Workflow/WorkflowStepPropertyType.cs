namespace TalraLio.Rest.Client.Tasks.Models.Workflow
{
    /// <summary>Whether a property can be voiced in or only viewed by the task's author.</summary>
    public enum WorkflowStepPropertyType
    {
        Voice,
        View
    }
}
