/*
 * Exposes just a Subscribe and an Unsubscribe call, neither taking arguments or returning results.
 */
namespace TalraLio.Client.Module.TaskList.Helpers.Notifications
{
    public interface IClientNotificationManager
    {
        void Subscribe();
        void Unsubscribe();
    }
}
