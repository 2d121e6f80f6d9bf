using System;
using System.Threading;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Logging;

namespace TalraLio.Client.API.Replication.JobHandling
{
    /// <summary>
    /// Runs the queued replication jobs one at a time, in queue order, on its own worker thread.
    /// The worker starts on the first <see cref="Signal"/> (taking up the jobs a previous run left
    /// pending in the local cache first) and stops taking jobs while paused. A job whose processor
    /// asks for a retry goes back into the queue after the retry policy's delay, up to its maximum
    /// number of attempts.
    /// </summary>
    internal class JobManager : IJobManager
    {
        private readonly IJobQueue _queue;
        private readonly IJobProcessorFactory _processorFactory;
        private readonly IJobProvider _jobProvider;
        private readonly IUnitOfWorkProvider _unitOfWorkProvider;
        private readonly ILogger _logger;
        private readonly object _gate = new object();
        private readonly ManualResetEventSlim _running = new ManualResetEventSlim(false);

        private Thread _worker;
        private volatile bool _shutdown;
        private bool _pendingJobsLoaded;
        private Job _currentJob;

        public event OnError OnError = delegate { };

        public JobManager(IJobQueue queue, IJobProcessorFactory processorFactory, IJobProvider jobProvider, IUnitOfWorkProvider unitOfWorkProvider, ILogger logger)
        {
            _queue = queue ?? throw new ArgumentNullException(nameof(queue));
            _processorFactory = processorFactory ?? throw new ArgumentNullException(nameof(processorFactory));
            _jobProvider = jobProvider;
            _unitOfWorkProvider = unitOfWorkProvider;
            _logger = logger;
        }

        public void AddJob<T>(Job<T> job) where T : class, IModel, ICommittable
        {
            if (job == null) throw new ArgumentNullException(nameof(job));
            // The entity is marked committed and pending in the local cache (a deletion is not pending before), where
            // a later start's job retriever finds it (DoCommit, SyncStatus pending) if its upload has not run by then.
            using (var unitOfWork = _unitOfWorkProvider.GetUnitOfWork(commit: true))
            {
                var repository = unitOfWork.GetRepository<T>();
                var entity = repository.GetById(job.Id);
                if (entity != null)
                {
                    entity.DoCommit = true;
                    entity.SyncStatus = TaskSyncState.InProgress;
                    repository.Update(entity);
                    unitOfWork.Save();
                }
            }
            _queue.Add(job);
        }

        /// <summary>Cancels the job whether it waits or runs; false when no job has the id.</summary>
        public bool CancelJob(Guid jobId)
        {
            bool found = false;

            foreach (var job in _queue.Where(x => x.Id == jobId))
            {
                job.Cancel();
                found = true;
            }
            found |= _queue.Remove(jobId);

            lock (_gate)
            {
                if (_currentJob != null && _currentJob.Id == jobId)
                {
                    _currentJob.Cancel();
                    found = true;
                }
            }

            return found;
        }

        public bool DoesJobExist(Guid jobId)
        {
            lock (_gate)
            {
                if (_currentJob != null && _currentJob.Id == jobId) return true;
            }
            return _queue.Any(x => x.Id == jobId);
        }

        public void Signal()
        {
            lock (_gate)
            {
                if (_shutdown) return;

                if (_worker == null)
                {
                    _worker = new Thread(Run) { IsBackground = true, Name = "TalraLio replication" };
                    _worker.Start();
                }
                _running.Set();
            }
        }

        public void Pause()
        {
            _running.Reset();
        }

        public void Shutdown()
        {
            Thread worker;
            lock (_gate)
            {
                _shutdown = true;
                _currentJob?.Cancel();
                worker = _worker;
            }
            _running.Set();
            if (worker != null && worker != Thread.CurrentThread)
            {
                worker.Join(TimeSpan.FromSeconds(10));
            }
        }

        private void Run()
        {
            LoadPendingJobs();

            while (!_shutdown)
            {
                _running.Wait();
                if (_shutdown) break;

                if (!_queue.GetNextPending(JobPriority.Normal, out var job))
                {
                    continue;
                }

                if (job.CancellationToken.IsCancellationRequested)
                {
                    continue;
                }

                lock (_gate) _currentJob = job;
                try
                {
                    Process(job);
                }
                finally
                {
                    lock (_gate) _currentJob = null;
                }
            }
        }

        private void Process(Job job)
        {
            var processor = _processorFactory.Create();
            try
            {
                job.Status = JobStatus.InProgress;
                job.Accept(processor);
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (Exception ex)
            {
                _logger?.Error(ex, "Replication job {JobId} failed", job.Id);
                OnError(ex);
            }

            if (processor.Retry && !job.CancellationToken.IsCancellationRequested && job.AttemptCount + 1 < JobRetryPolicy.MaxRetryAttempts)
            {
                var delay = JobRetryPolicy.GetDelay(job.AttemptCount + 1);
                Timer timer = null;
                timer = new Timer(_ =>
                {
                    timer.Dispose();
                    if (!_shutdown && !job.CancellationToken.IsCancellationRequested)
                    {
                        _queue.Retry(job);
                    }
                }, null, delay < TimeSpan.Zero ? TimeSpan.Zero : delay, Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>The jobs left pending in the local cache by a previous run go in first, once.</summary>
        private void LoadPendingJobs()
        {
            if (_pendingJobsLoaded || _jobProvider == null) return;
            _pendingJobsLoaded = true;

            try
            {
                foreach (var job in _jobProvider.GetAllPendingJobs())
                {
                    _queue.Add(job);
                }
            }
            catch (Exception ex)
            {
                _logger?.Error(ex, "The pending replication jobs could not be read from the local cache");
                OnError(ex);
            }
        }
    }
}
