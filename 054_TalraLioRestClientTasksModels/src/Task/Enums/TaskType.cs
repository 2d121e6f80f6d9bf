namespace TalraLio.Rest.Client.Tasks.Models.Task.Enums
{
    /// <summary>The kind of a task.</summary>
    public enum TaskType
    {
        Basic,
        Listening,
        GeneralTask,
        FormTask
    }
}
