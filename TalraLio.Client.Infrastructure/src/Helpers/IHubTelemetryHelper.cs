using TalraLio.Client.Common.Infrastructure.Helpers;

namespace TalraLio.Client.Infrastructure.Helpers
{
    /// <summary>
    /// Telemetry of the hub's task actions (HubTelemetryHelper): the operations of
    /// ITelemetryHelperBase, with the hub's events tracked once it is built.
    /// </summary>
    public interface IHubTelemetryHelper : ITelemetryHelperBase
    {
    }
}
