using TalraLio.Client.API.Model;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    /// <summary>
    /// Folder teights manager interface.
    /// </summary>
    public interface IFolderRightsManager
    {
        /// <summary>
        /// Gets a value indicating whether this instance can subscribe to notifications.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can subscribe to notifications; otherwise, <c>false</c>.
        /// </value>
        bool CanSubscribeToNotifications { get; }
    }
}
