/*
 * Passes all four arguments to the WPF MessageBox and discards its result. This gives callers such
 * as the host a message box they can inject.
 */
using System.Windows;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class MessageBoxService : IMessageBoxService
    {
        public void Show(
            string message,
            string caption,
            MessageBoxButton button,
            MessageBoxImage icon)
        {
            MessageBox.Show(message, caption, button, icon);
        }
    }
}
