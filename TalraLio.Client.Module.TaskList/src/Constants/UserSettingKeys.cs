/*
 * Supplies the key strings for per-user settings; each key is its own field name through nameof,
 * so the stored text matches the identifier.
 */
namespace TalraLio.Client.Module.TaskList.Constants
{
    /// <summary>
    /// Constants used to name User setting keys
    /// </summary>
    public static class UserSettingKeys
    {
        /// <summary>
        /// BaseNotifier reads this key by default to find the priority chosen for mixed mode, and
        /// TasksAddedNotifier reads NotificationType as an int preference.
        /// </summary>
        public static string NotificationPriority = nameof(NotificationPriority);
        public static string DisableTaskListAutoScroll = nameof(DisableTaskListAutoScroll);
        public static string ShowNotificationsOnTop = nameof(ShowNotificationsOnTop);
        public static string NotificationType = nameof(NotificationType);
        public static string AlertType = nameof(AlertType);
        public static string AlertPriority = nameof(AlertPriority);
    }
}
