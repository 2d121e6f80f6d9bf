/*
 * Shows a message box with a caption, a button set and an icon, using WPF's enums.
 */
using System.Windows;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI
{
    public interface IMessageBoxService
    {
        void Show(string message, string caption, MessageBoxButton button, MessageBoxImage icon);
    }
}
