namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    using System.Windows;

    /// <summary>
    /// Shows modal notifications through an interface, so callers can replace the real message box
    /// in tests without blocking on a dialog.
    /// </summary>
    public interface IMessageBox
    {
        /// <summary>
        /// Shows a notification dialog which displays a given message with an OK button.
        /// </summary>
        /// <param name="text">The text that should be displayed.</param>
        /// <param name="caption">The caption of the dialog.</param>
        /// <param name="image">The image that represents the type of message.</param>
        void ShowNotification(string text, string caption, MessageBoxImage image);
    }
}
