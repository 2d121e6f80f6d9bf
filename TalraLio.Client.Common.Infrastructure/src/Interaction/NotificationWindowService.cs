/*
 * Shows a DetailedNotification in a modal NotificationWindow that sizes itself to its content,
 * opens in the centre of the screen and binds to the notification. A static constructor sets up
 * the DevExpress theme before the first dialog.
 */
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Interaction.Views;
using DevExpress.Xpf.Core;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace TalraLio.Client.Common.Infrastructure.Interaction
{
    [ExcludeFromCodeCoverage]
    public class NotificationWindowService : INotificationWindowService
    {
        /// <summary>
        /// Runs once before the first use of this type. It registers the TalraLio5 theme only if no
        /// theme with that name exists yet, and only in that case sets it as the application theme.
        /// </summary>
        static NotificationWindowService()
        {
            if (Theme.FindTheme("TalraLio5") == null)
            {
                Theme.RegisterTheme(new Theme("TalraLio5", "DevExpress.Xpf.Themes.TalraLio5.v19.2", "Standard Themes", null, null, null)
                {
                    AssemblyName = "DevExpress.Xpf.Themes.TalraLio5.v19.2"
                });
                ThemeManager.ApplicationThemeName = "TalraLio5";
            }
        }

        public void ShowDialog(DetailedNotification notification)
        {
            Window window = new NotificationWindow
            {
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Title = notification.Title,
                DataContext = notification
            };
            // Blocks until the window is closed. Its result is ignored.
            window.ShowDialog();
        }
    }
}
