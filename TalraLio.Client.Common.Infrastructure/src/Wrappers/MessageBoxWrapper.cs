/*
 * Shows a blocking WPF message box that has only an OK button and the given icon.
 */
using TalraLio.Client.Common.Infrastructure.Interfaces;
using System.Windows;

namespace TalraLio.Client.Common.Infrastructure.Wrappers
{
    public class MessageBoxWrapper : IMessageBox
    {
        public void ShowNotification(string text, string caption, MessageBoxImage image)
        {
            MessageBox.Show(text, caption, MessageBoxButton.OK, image);
        }
    }
}
