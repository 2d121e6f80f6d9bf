namespace TalraLio.Client.Module.TaskList.View
{
    /// <summary>
    /// The left-hand task grid toolbar view (TaskGridToolbarView) of the toolbar region.
    /// </summary>
    public interface ITaskGridToolbarView
    {
    }
}
