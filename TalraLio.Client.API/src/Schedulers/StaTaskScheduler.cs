using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Schedulers
{
    /// <summary>
    /// Runs queued tasks on a fixed set of background threads in the single-threaded apartment
    /// (for work that uses COM). Disposing stops taking work and waits for the threads to finish.
    /// </summary>
    public sealed class StaTaskScheduler : TaskScheduler, IDisposable
    {
        private readonly BlockingCollection<Task> _tasks = new BlockingCollection<Task>();
        private readonly List<Thread> _threads;

        public StaTaskScheduler(int numberOfThreads)
        {
            if (numberOfThreads < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(numberOfThreads));
            }

            _threads = Enumerable.Range(0, numberOfThreads).Select(_ =>
            {
                var thread = new Thread(() =>
                {
                    foreach (var task in _tasks.GetConsumingEnumerable())
                    {
                        TryExecuteTask(task);
                    }
                })
                { IsBackground = true };
                thread.SetApartmentState(ApartmentState.STA);
                return thread;
            }).ToList();

            _threads.ForEach(t => t.Start());
        }

        public override int MaximumConcurrencyLevel => _threads.Count;

        protected override void QueueTask(Task task)
        {
            _tasks.Add(task);
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            return _tasks.ToArray();
        }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            // Inline only on one of this scheduler's own STA threads.
            return _threads.Contains(Thread.CurrentThread) && TryExecuteTask(task);
        }

        public void Dispose()
        {
            if (_tasks.IsAddingCompleted)
            {
                return;
            }

            _tasks.CompleteAdding();
            foreach (var thread in _threads)
            {
                thread.Join();
            }
            _tasks.Dispose();
        }
    }
}
