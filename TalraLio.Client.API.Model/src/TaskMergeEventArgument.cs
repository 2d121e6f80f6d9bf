/*
 * Adds an integer task type to the common task event data.
 */
namespace TalraLio.Client.API.Model
{
    public class TaskMergeEventArgument: TaskEventArgument
    {
        public int TaskType { get; set; }
    }
}
