namespace TalraLio.Client.Module.TaskList.View
{
    /// <summary>
    /// The right-hand task grid toolbar view (TaskGridToolbarRightView) of the toolbar region.
    /// </summary>
    public interface ITaskGridToolbarRightView
    {
    }
}
