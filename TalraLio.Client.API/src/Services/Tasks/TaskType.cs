namespace TalraLio.Client.API.Services.Tasks
{
    /// <summary>
    /// The values of <see cref="TalraLio.Client.API.Model.Task.TaskType"/> (an int) that the task list's tooltips test
    /// (041 SplitToolTipHelper: a group task; UnlockToolTipHelper: split tasks).
    /// </summary>
    public static class TaskType
    {
        public const int Group = (int)TalraLio.NetCommon.TaskType.Group;

        public const int Split = (int)TalraLio.NetCommon.TaskType.SplitTask;
    }
}
