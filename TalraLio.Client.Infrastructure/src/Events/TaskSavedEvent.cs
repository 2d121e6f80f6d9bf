/*
 * Prism event carrying task parameters and a task type, the same pair of properties as
 * NewTaskEventArgs. Only the event class is excluded from coverage.
 */
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.API.Model;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.PubSubEvents;
namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class TaskSavedEvent : PubSubEvent<TaskSavedEventArgs>
    {
    }

    public class TaskSavedEventArgs
    {
        public TaskParameters TaskParameters { get; set; }
        public TaskType TaskType { get; set; }
    }
}
