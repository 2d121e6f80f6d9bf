namespace TalraLio.Client.Module.TaskList.Helpers
{
    /// <summary>
    /// Where a notification is shown; Mixed allows both desktop and toast.
    /// </summary>
    public enum UserNotificationPreference
    {
        Mixed = 0,
        DesktopOnly = 1,
        ToastOnly = 2,
        None = 3,
        // The settings page's name for Mixed: the choice whose priority splits desktop pop-ups from toasts.
        Specified = Mixed
    }
}
