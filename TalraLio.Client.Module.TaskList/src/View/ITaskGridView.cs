namespace TalraLio.Client.Module.TaskList.View
{
    /// <summary>
    /// The task grid view (TaskGridView) placed in the content region.
    /// </summary>
    public interface ITaskGridView
    {
    }
}
