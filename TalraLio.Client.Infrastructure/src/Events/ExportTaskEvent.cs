/*
 * Prism event carrying a task and a Completed flag. Both properties are virtual and settable, and
 * both types are excluded from coverage.
 */
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.API.Model;
using Microsoft.Practices.Prism.PubSubEvents;
namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class ExportTaskEvent : PubSubEvent<ExportTaskEventArgs>
    {
    }

    [ExcludeFromCodeCoverage]
    public class ExportTaskEventArgs
    {
        public virtual Task Task { get; set; }
        public virtual bool Completed { get; set; }
    }
}
