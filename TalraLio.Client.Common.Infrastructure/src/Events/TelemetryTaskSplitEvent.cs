using System.Diagnostics.CodeAnalysis;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
/// <summary>
    /// Holds information relating to the Task split event.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TelemetryTaskSplitEventArgs
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="taskType">To indicate what type of task had the split.</param>
        /// <param name="numberOfSplits">To indicate the number of splits the task was split i.e. 2 </param>
        /// <param name="overlap">To indicate the overlap in seconds of splits</param>
        public TelemetryTaskSplitEventArgs(TaskType taskType, int numberOfSplits, int overlap)
        {
            // All three values are read-only after construction.
            TaskType = taskType;
            // Count of resulting tasks, so splitting one task into 2 gives 2. There is no range
            // check, so zero or negative values pass through.
            NumberOfSplits = numberOfSplits;
            // In seconds, so 5 means 5 seconds of overlap across the splits. The int itself
            // carries no unit.
            Overlap = overlap;
        }
        
        /// <summary>
        /// Gets the type of the task that was split
        /// </summary>
        public TaskType TaskType { get; }

        /// <summary>
        /// Gets or sets the number of splits done e.g. 2 = 2 tasks
        /// </summary>
        public int NumberOfSplits { get; }

        /// <summary>
        /// Gets or sets the overlap on splits e.g. 5 = 5 seconds of overlap across all splits
        /// </summary>
        public int Overlap { get;  }
    }

    /// <summary>
    /// Generated when the task is split into multiple parts and sent to the telemetry pipeline.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TelemetryTaskSplitEvent : PubSubEvent<TelemetryTaskSplitEventArgs>
    {
    } 
}
