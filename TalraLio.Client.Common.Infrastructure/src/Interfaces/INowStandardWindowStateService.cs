namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    /// <summary>
    /// Manages the window state of NOW
    /// </summary>
    public interface INowStandardWindowStateService
    {
        /// <summary>
        /// When true is passed, the caller asks for the user to be notified as well as getting the
        /// result.
        /// </summary>
        bool IsNowTaskOpen(bool raiseNotification = false);
    }
}
