/*
 * Prism event carrying the selected comment's view model and a task type. The task type is a plain
 * int, not the TaskType type used by NewTaskEventArgs.
 */
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.Models;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class SelectedCommentChangedEvent : PubSubEvent<SelectedCommentChangedEventArgs>
    {
    }

    [ExcludeFromCodeCoverage]
    public class SelectedCommentChangedEventArgs
    {
        public ITaskCommentViewModel Comment { get; set; }
        public int TaskType { get; set; }
    }
}
