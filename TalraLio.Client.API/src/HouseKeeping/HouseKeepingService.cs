/*
 * Runs every registered housekeeper in a background loop every five minutes until stopped. Start
 * creates a cancellation source and launches PerformHouseKeeping. Each pass calls Process on
 * housekeepers whose IsReady is true, then waits HousekeepingInterval. Stop cancels the source,
 * which ends the wait and the loop, and the loop then disposes the source. With no housekeepers,
 * Start does nothing.
 */
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace TalraLio.Client.API.HouseKeeping
{
    internal sealed class HouseKeepingService : IHouseKeepingService
    {
        private CancellationTokenSource _cancellationTokenSource;
        private ITaskWrapper _task;

        private readonly IEnumerable<IHouseKeeping> _houseKeepers;
        private readonly ITaskFactory _taskFactory;
        private readonly ILogger _logger;
        private readonly ICancellationTokenSourceFactory _cancelTokenFactory;

        public readonly TimeSpan HousekeepingInterval = TimeSpan.FromMinutes(5);
        
        bool _isRunning = false;

        public HouseKeepingService(IEnumerable<IHouseKeeping> houseKeepers, ITaskFactory taskFactory, ILogger logger, ICancellationTokenSourceFactory cancellationTokenSourceFactory)
        {
            _houseKeepers = houseKeepers;
            _taskFactory = taskFactory;
            _logger = logger;
            _cancelTokenFactory = cancellationTokenSourceFactory;
        }

        public void Start()
        {
            if (_houseKeepers.Any())
            {
                _cancellationTokenSource = _cancelTokenFactory.Create();
                _task = _taskFactory.StartNew(PerformHouseKeeping, _cancellationTokenSource.Token);
                _isRunning = true;
            }
        }

        public void Stop()
        {
            if (IsRunning && _houseKeepers.Any())
            {
                if (_cancellationTokenSource != null)
                {
                    _cancellationTokenSource.Cancel();
                }
            }

            // _isRunning is cleared even when nothing was started.
            _isRunning = false;
        }

        public bool IsRunning
        {
            get
            {
                return _isRunning;
            }
        }

        private void PerformHouseKeeping()
        {
            // Copying the source to a local keeps the loop checking, and later disposing, the
            // source it started with, even if Start assigns a new one to the field.
            var cancellationTokenSource = _cancellationTokenSource;
            var cancellationToken = cancellationTokenSource.Token;

            while (!cancellationTokenSource.IsCancellationRequested)
            {
                try
                {
                    foreach (IHouseKeeping houseKeeper in _houseKeepers.Where(x => x.IsReady))
                    {
                        // An error from one housekeeper is logged and does not stop the others or
                        // the loop; IsReady is read afresh on every pass.
                        try
                        {
                            houseKeeper.Process(cancellationToken);
                        }
                        catch (Exception ex)
                        {
                            _logger.Error(ex, "Error occurred housekeeping see exception for details:");
                        }
                    }

                    cancellationToken.ThrowIfCancellationRequested();
                    // Wait reports a cancelled delay as an AggregateException wrapping
                    // OperationCanceledException, so the filter below accepts both forms.
                    _task.Delay(HousekeepingInterval, cancellationToken).Wait();
                }
                catch (Exception ex) when (ex is OperationCanceledException || ex is AggregateException aggEx && aggEx.InnerException is OperationCanceledException)
                {
                    // do nothing - it is the expected exception that ends the service
                }
            }

            cancellationTokenSource.Dispose();
        }
    }
}
