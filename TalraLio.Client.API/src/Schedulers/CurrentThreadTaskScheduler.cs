/*
 * Runs each task synchronously on the thread that queues it or runs it inline, so no queue is kept
 * and concurrency is capped at one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Schedulers
{
    public class CurrentThreadTaskScheduler : TaskScheduler
    {
        public override int MaximumConcurrencyLevel => 1;

        protected override void QueueTask(Task task)
        {
            TryExecuteTask(task);
        }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            return TryExecuteTask(task);
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            return Enumerable.Empty<Task>();
        }
    }
}
