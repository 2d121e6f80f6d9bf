/*
 * Lazily starts one background database preload on a supplied TaskScheduler and gives every caller
 * the same Task<bool>. StartPreloading creates the task and its CancellationTokenSource under a
 * lock. CancelPreloading reads both under that same lock and signals the token while the task is
 * still running.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.Shell.Initialisation
{
    public class DatabasePreloader : IPreloader
    {
        private readonly TaskScheduler _taskScheduler;
        private readonly object _taskLock = new object();
        private Task<bool> _increasePerformanceTask;

        private CancellationTokenSource _cancellationTokenSource;
        private readonly ILoggerService _loggerService;
        private readonly IInitialisationService _initialisationService;

        public DatabasePreloader(ISession session, TaskScheduler taskScheduler)
        {
            _taskScheduler = taskScheduler;
            _initialisationService = session.GetService<IInitialisationService>();
            _loggerService = session.GetService<ILoggerService>();
        }

        /// <summary>
        /// Repeat calls return the task made by the first call, whatever its state, so preloading
        /// is not restarted after it finishes or is cancelled.
        /// </summary>
        public Task<bool> StartPreloading()
        {
            lock (_taskLock)
            {
                if (_increasePerformanceTask != null)
                {
                    return _increasePerformanceTask;
                }

                _cancellationTokenSource = new CancellationTokenSource();

                _increasePerformanceTask = new Task<bool>(() =>
                {
                    // Any exception is logged at Debug level and reported as a false result, so
                    // the returned task completes normally even when preloading fails.
                    try
                    {
                        _initialisationService.PreloadDatabase(_cancellationTokenSource.Token);
                        return true;
                    }
                    catch (Exception e)
                    {
                        _loggerService.Debug(e, "Preloading Database Failed");
                        return false;
                    }
                });
            }

            _increasePerformanceTask.Start(_taskScheduler);

            return _increasePerformanceTask;
        }

        /// <summary>
        /// Reads the token source and task that StartPreloading creates, so it expects that call to
        /// have come first; once the task has completed, no cancel is signalled.
        /// </summary>
        public void CancelPreloading()
        {
            lock (_taskLock)
            {
                if (!_cancellationTokenSource.IsCancellationRequested && !_increasePerformanceTask.IsCompleted)
                {
                    _cancellationTokenSource.Cancel();
                }
            }
        }
    }
}
