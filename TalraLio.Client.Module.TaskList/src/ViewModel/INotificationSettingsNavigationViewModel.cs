/*
 * Notification settings navigation: opening the first page, a selected flag, its command, and
 * visibility.
 */
using System.Windows.Input;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface INotificationSettingsNavigationViewModel
    {
        void NavigateToFirstPage();
        bool IsNotificationsSelected { get; set; }
        ICommand NotificationNavigationCommand { get; }
        bool IsVisible { get; }
    }
}
