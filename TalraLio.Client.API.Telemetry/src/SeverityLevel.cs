/*
 * Order and values must match the SDK severity enum, which TrackTrace casts to.
 */
namespace TalraLio.Client.API.Telemetry
{
    public enum SeverityLevel
    {
        Verbose,
        Information,
        Warning,
        Error,
        Critical
    }
}
