/*
 * Reads deadline rule sets, either the default or one chosen by state id, from the deadline
 * worker. The constructor rejects null arguments and hands the session info to the worker, which
 * keeps it as state for later calls. API exceptions from the worker are rethrown as they are. Any
 * other exception becomes an API exception built from a resource message and passed to the logger.
 */
using System;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Model.Deadline;
using TalraLio.Client.API.Properties;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;

namespace TalraLio.Client.API.Services
{
    internal class DeadlineService : IDeadlineService, IClientService
    {
        readonly ILogger _logger;
        readonly IDeadlineRuleSetWorker _deadlineWorker;

        public DeadlineService(ILogger logger, IDeadlineRuleSetWorker deadlineWorker, ISessionInfo sessionInfo)
        {
            _logger = logger ?? throw new ArgumentNullException("logger");
            _deadlineWorker = deadlineWorker ?? throw new ArgumentNullException("deadlineWorker");
            // Sets the worker's SessionInfo before any rule-set call can run. If the worker
            // instance is shared, this overwrites any session it held before.
            _deadlineWorker.SessionInfo = sessionInfo ?? throw new ArgumentNullException("sessionInfo");
        }

        public DeadlineRuleSet GetDefaultRuleSet()
        {
            DeadlineRuleSet deadlineRule;
            try
            {
                deadlineRule = _deadlineWorker.GetDefaultRuleSet();                
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException(Resources.DeadlineService_DefaultDMRulesetFailure, _logger);
            }
            return deadlineRule;
        }

        public DeadlineRuleSet GetRuleSetByStateId(int stateId)
        {
            DeadlineRuleSet deadlineRule;
            try
            {

                deadlineRule = _deadlineWorker.GetRuleSetByStateId(stateId);
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The state id is formatted into the resource message, so the logged error names
                // the state whose rule set failed.
                throw ex.ToApiException(String.Format(Resources.DeadlineService_DMRRulesetFailure, stateId), _logger);
            }
            return deadlineRule;
        }


    }
}
