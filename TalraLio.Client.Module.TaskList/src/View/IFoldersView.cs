namespace TalraLio.Client.Module.TaskList.View
{
    /// <summary>
    /// The folder tree view (FoldersView) of the navigation bar region.
    /// </summary>
    public interface IFoldersView
    {
    }
}
