namespace TalraLio.Rest.Client.Tasks.Models.Task.Enums
{
    /// <summary>The kind of a task. Its values are the client's (NetCommon TaskType), which 066 GetTasksHandler casts them to.</summary>
    public enum TaskType
    {
        Basic = 1,
        Listening = 5,
        GeneralTask,
        FormTask
    }
}
