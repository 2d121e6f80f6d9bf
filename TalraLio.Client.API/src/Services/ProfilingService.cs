/*
 * Returns work types from the profiling worker, filtered by usage, for a given user or for the
 * user signed in to the session. The constructor rejects null arguments and stores the session
 * info both here and on the worker. Each call rethrows API exceptions unchanged. Other exceptions
 * become API exceptions with a message and are passed to the logger.
 */
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Model.Profiling;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.NetCommon;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalraLio.Client.API.Services
{
    internal class ProfilingService : IProfilingService, IClientService
    {
        readonly IProfilingWorker _profilingWorker;
        readonly ISessionInfo _sessionInfo;
        readonly ILogger _logger;

        public ProfilingService(IProfilingWorker profilingWorker, ILogger logger, ISessionInfo sessionInfo)
        {
            if (profilingWorker == null)
            {
                throw new ArgumentNullException("profilingWorker");
            }
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }
            if (sessionInfo == null)
            {
                throw new ArgumentNullException("sessionInfo");
            }

            _profilingWorker = profilingWorker;
            // Sets the worker's SessionInfo as shared state before any call, so the worker is
            // expected to use this session for its lookups.
            _profilingWorker.SessionInfo = sessionInfo;

            _sessionInfo = sessionInfo;
            _logger = logger;
        }

        public IEnumerable<WorkType> GetWorkTypesForUser(Guid userGuid, WorkTypeUsage workTypeFilter)
        {
            try
            {
                return _profilingWorker.GetWorkTypesForUser(userGuid, workTypeFilter);
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException("Failed to get work types for user. Please see event logs for more details.",
                    _logger);
            }
        }

        public IEnumerable<WorkType> GetWorkTypesForLoggedInUser(WorkTypeUsage workTypeFilter)
        {
            try
            {
                // The user id is read from the session on each call, so a change of signed-in user
                // is seen without rebuilding the service.
                return _profilingWorker.GetWorkTypesForUser(_sessionInfo.UserInfo.UserId, workTypeFilter);
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException(
                    "Failed to get work types for logged in user. Please see event logs for more details.", _logger);
            }
        }

        public WorkType GetWorkType(Guid worktypeGuid, WorkTypeUsage usage)
        {
            try
            {
                // Loads every work type for the signed-in user and usage, then finds the first
                // with the matching id in memory. It returns null when no work type matches.
                return _profilingWorker.GetWorkTypesForUser(_sessionInfo.UserInfo.UserId,usage).FirstOrDefault(x => x.Id == worktypeGuid);
            }
            catch (ApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException(
                    "Failed to get work types for logged in user. Please see event logs for more details.", _logger);
            }
        }


    }
}
