namespace TalraLio.Client.Module.StatusBar.View
{
    /// <summary>
    /// The status bar view (StatusBarView) as StatusBarModule registers it in the container; its
    /// DataContext is the IStatusBarViewModel.
    /// </summary>
    public interface IStatusBarView
    {
    }
}
