using TalraLio.Client.API;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Follows the session's connection status and publishes its changes.
    /// </summary>
    public interface IConnectionMonitor
    {
        ConnectionStatus CurrentStatus { get; set; }

        void Monitor();
    }
}
