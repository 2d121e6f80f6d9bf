/*
 * Settings navigation that can jump to its first page and reports visibility.
 */
namespace TalraLio.Client.Infrastructure.Interfaces
{
    public interface ISettingsNavigationViewModel
    {
        void NavigateToFirstPage();
        bool IsVisible { get; }
    }
}
