namespace TalraLio.Client.Module.TaskList.View
{
    /// <summary>
    /// The edit user window's shell view (UserShell), resolved as a single instance and held by the relationship editor.
    /// </summary>
    public interface IUserShell
    {
    }
}
