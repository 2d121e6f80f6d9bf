/*
 * Contract for raising user-facing toast notifications that can be switched off.
 */
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Now.Infrastructure.Dialogs
{
    public interface INowTaskNotification
    {
        void RaiseNotification(NotificationType type, string title, string body);

        bool NotificationsOff { get; set; }
    }
}
