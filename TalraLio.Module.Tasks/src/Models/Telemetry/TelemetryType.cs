namespace TalraLio.Module.Tasks.Models.Telemetry
{
    /// <summary>
    /// The types of telemetry available.
    /// </summary>
    public enum TelemetryType
    {
        /// <summary>
        /// Values are implicit from 0, so inserting a member shifts the values of all later
        /// members.
        /// </summary>
        Dependency,
        Event,
        TaskEvent,
        Metric,
        PageView,
        Trace
    }
}
