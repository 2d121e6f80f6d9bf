/*
 * A telemetry Event that also carries the module's Task model it concerns.
 */
namespace TalraLio.Module.Tasks.Models.Telemetry
{
    internal class TaskEvent : Event
    {
        public Task Task { get; set; }
    }
}
