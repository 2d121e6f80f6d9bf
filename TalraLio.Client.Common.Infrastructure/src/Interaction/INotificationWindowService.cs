using TalraLio.Client.Common.Infrastructure.Interaction.Models;

namespace TalraLio.Client.Common.Infrastructure.Interaction
{
    /// <summary>
    /// Shows a notification in its own modal window (before the shell exists).
    /// </summary>
    public interface INotificationWindowService
    {
        void ShowDialog(DetailedNotification notification);
    }
}
