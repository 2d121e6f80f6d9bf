namespace TalraLio.Client.Module.SystemTray
{
    /// <summary>
    /// The tray manager SystemTrayModule registers as one shared instance. It exposes no members:
    /// once built it follows the login event and the folder and task services by itself.
    /// </summary>
    public interface ISystemTrayManager
    {
    }
}
