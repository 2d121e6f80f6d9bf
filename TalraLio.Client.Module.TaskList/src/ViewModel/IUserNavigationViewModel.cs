/*
 * Opens the first user page and reports whether the navigation is visible.
 */
namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface IUserNavigationViewModel
    {
        void NavigateToFirstPage();

        bool IsVisible { get; }
    }
}
