/*
 * Deletes deadline rule sets whose states no longer match the StateId of any task deadline entry,
 * along with their states, actions and reasons. Each Process call starts a background task that
 * sets IsReady to false and waits one day. Because HouseKeepingService only runs ready
 * housekeepers, this spaces cleanups about a day apart. The cleanup itself runs synchronously
 * under a lock.
 */
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Logging;
using System;
using System.Linq;
using System.Threading;

namespace TalraLio.Client.API.HouseKeeping
{
    internal class DeadlineHouseKeeper : IHouseKeeping
    {
        private readonly IUnitOfWorkProvider _uowProvider;
        private readonly ILogger _logger;
        private readonly ITaskFactory _taskFactory;
        private readonly object _lockObject = new object();

        private ITaskWrapper _task;

        public DeadlineHouseKeeper(IUnitOfWorkProvider uowProvider, ILogger logger, ITaskFactory taskFactory)
        {
            _uowProvider = uowProvider;
            _logger = logger;
            _taskFactory = taskFactory;

            IsReady = true;
        }

        public bool IsReady { get; private set; }

        public void Process(CancellationToken cancellationToken)
        {
            // Once this task starts, IsReady reads false until the one-day delay ends or is
            // cancelled.
            _task = _taskFactory.StartNew(() => ChangeReadyState(cancellationToken), cancellationToken);

            lock (_lockObject)
            {
                ClearRulesets(cancellationToken);
            }
        }

        private void ClearRulesets(CancellationToken cancellationToken)
        {
            using (IUnitOfWork unitOfWork = _uowProvider.GetUnitOfWork(true))
            {
                var taskRepo = unitOfWork.GetRepository<Task>();
                var rulesetRepo = unitOfWork.GetRepository<DeadlineRuleSet>();
                var stateRepo = unitOfWork.GetRepository<DeadlineState>();
                var actionRepo = unitOfWork.GetRepository<DeadlineStateAction>();
                var reasonRepo = unitOfWork.GetRepository<DeadlineChangeReason>();

                // get a list of distinct taskRepo DeadlineInformation StateIds
                var existingTaskStates = taskRepo.GetAll().SelectMany(x => x.DeadlineEntries).GroupBy(x => x.StateId)
                    .Select(g => g.FirstOrDefault());

                // A rule set is kept if any of its state Ids equals a StateId in
                // existingTaskStates, which holds one entry per distinct StateId. ToList fixes the
                // list before any deletion starts.
                var deadlineRuleSetsToDelete = rulesetRepo.GetAll()
                    .Where(ruleSet => !ruleSet.States.Any(state => existingTaskStates.Any(dlInfo => dlInfo.StateId == state.Id)))
                    .ToList();

                foreach (var ruleSet in deadlineRuleSetsToDelete)
                {
                    // Cancellation is checked between rule sets; throwing here skips
                    // unitOfWork.Save below.
                    cancellationToken.ThrowIfCancellationRequested();

                    // Children are deleted before their parents, with reasons first and the rule
                    // set last. Each collection is copied with ToList before the loop deletes from
                    // it. Reasons are de-duplicated by Id, so one reached twice under an action is
                    // deleted once.
                    foreach (var state in ruleSet.States.ToList())
                    {
                        foreach (var action in state.Actions.ToList())
                        {
                            foreach (var reason in action.Reasons.GroupBy(x => x.Id).Select(g => g.First()).ToList())
                            {
                                reasonRepo.Delete(reason);
                            }
                            actionRepo.Delete(action);
                        }

                        stateRepo.Delete(state);
                    }

                    rulesetRepo.Delete(ruleSet);
                }

                unitOfWork.Save();
            }
        }

        private void ChangeReadyState(CancellationToken cancellationToken)
        {
            IsReady = false;
            try
            {
                // The finally block restores IsReady even when the delay is cancelled and Wait
                // throws.
                _task.Delay(TimeSpan.FromDays(1), cancellationToken).Wait(); // check once every day
            }
            finally
            {
                IsReady = true;
            }
        }
    }
}
