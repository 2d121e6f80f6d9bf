/*
 * Notification states numbered from 1, so the default value 0 names no member.
 */
namespace TalraLio.Now.Infrastructure.Interfaces
{
    public enum NotificationType
    {
        Sending = 1,
        Success,
        Failure,
        Offline
    }
}
