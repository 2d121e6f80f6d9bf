/*
 * Prism event with an empty payload, acting as a data-free signal. Both the event and its payload
 * are excluded from coverage.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class TasksUnlockedEventArgs
    {
        public TasksUnlockedEventArgs()
        {
        }
    }

    [ExcludeFromCodeCoverage]
    public class TasksUnlockedEvent : PubSubEvent<TasksUnlockedEventArgs>
    {
    }
}
