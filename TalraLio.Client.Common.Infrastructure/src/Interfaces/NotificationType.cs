/*
 * Enumerates notification kinds with explicit values 0 through 11, so each number stays fixed even
 * if members are reordered.
 */
namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    /// <summary>
    /// Notification types
    /// </summary>
    public enum NotificationType
    {
        /// <summary>
        /// Zero, so an unset field of this type reads as Default.
        /// </summary>
        Default = 0,

        Sending = 1,

        Success = 2,

        Failure = 3,

        Offline = 4,

        Task = 5,

        Error = 6,

        Info = 7,

        Warning = 8,

        ConnectionOn = 9,

        ConnectionOff = 10,

        Complete = 11
    }
}
