/*
 * Gives access to work-type queries, favourite toggling and email inbox mappings held by a worker.
 * Every public method first confirms the session is Active, throwing NotConnectedToServer
 * otherwise, then forwards its arguments unchanged and returns the worker's result. Methods that
 * take a single work-type id reject Guid.Empty before the status check, so that argument error is
 * raised even while offline.
 */
using System;
using System.Threading.Tasks;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;

using TalraLio.Rest.Client.Tasks.Queries;
using TalraLio.Client.API.Extensions;
using TalraLio.NetCommon;

using TalraLio.Client.API.Model;
using Task = System.Threading.Tasks.Task;
using States = TalraLio.Client.API.Comms.Session.States;

namespace TalraLio.Client.API.Services
{
    /// <summary>
    /// Provides query functionality exposed by TalraLio.Api for WorkType models
    /// </summary>
    internal class WorkTypeService : IWorkTypeService
    {
        private readonly IWorkTypeWorker _worker;
        private readonly ISessionInfo _sessionInfo;

        public WorkTypeService(
            IWorkTypeWorker worker,
            ISessionInfo sessionInfo)
        {
            // A null session is treated by VerifyServerStatus as not connected.
            _worker = worker;
            _sessionInfo = sessionInfo;
        }

        public async Task<QueryResult<TalraLio.Client.API.Model.Profiling.WorkType>> GetWorkTypesAsync(FilteredQueryParameters filteredQueryParameters)
        {
            // The null check runs before the connection check, so a missing parameter object is
            // reported even when offline.
            if (filteredQueryParameters == null) throw new ArgumentNullException(nameof(filteredQueryParameters));
            VerifyServerStatus();
            return await _worker.GetWorkTypesAsync(filteredQueryParameters);
        }

        public async Task<Model.Profiling.WorkType> GetWorkTypeAsync(Guid workTypeId)
        {
            if (workTypeId == Guid.Empty)
            {
                // Guid.Empty is rejected up front so an empty id never reaches the worker.
                throw new ArgumentException("Cannot get worktype of empty Guid", nameof(workTypeId));
            }

            VerifyServerStatus();
            return await _worker.GetWorkTypeAsync(workTypeId);
        }

        public async Task SetFavouriteWorktypeAsync(Guid workTypeId, WorktypeFavouriteRequest request)
        {
            if (workTypeId == Guid.Empty)
            {
                throw new ArgumentException("Cannot favourite worktype of empty Guid", nameof(workTypeId));
            }

            VerifyServerStatus();
            // The request object is forwarded as it is; only the id is validated.
            await _worker.SetFavouriteWorktypeAsync(workTypeId, request);
        }

        public async Task UnfavouriteWorktypeAsync(Guid workTypeId, WorktypeFavouriteRequest request)
        {
            if (workTypeId == Guid.Empty)
            {
                throw new ArgumentException("Cannot unfavourite worktype of empty Guid", nameof(workTypeId));
            }

            VerifyServerStatus();
            await _worker.UnfavouriteWorktypeAsync(workTypeId, request);
        }

        public async Task<QueryResult<Model.Profiling.WorkType>> GetRecentWorkTypesAsync(Guid authorId, WorkTypeUsage workTypeUsage, int skip, int limit)
        {
            VerifyServerStatus();
            // skip and limit are passed through unchecked, and the worker decides how the recent
            // list is paged.
            return await _worker.GetRecentWorkTypesAsync(authorId, workTypeUsage, skip, limit);
        }

        public async Task<QueryResult<Model.Profiling.WorkType>> GetFavouriteWorkTypesAsync(Guid authorId, WorkTypeUsage usage, int skip, int limit)
        {
            VerifyServerStatus();
            return await _worker.GetFavouriteWorkTypesAsync(authorId, usage, skip, limit);
        }

        public async Task<QueryResult<Model.Profiling.WorkType>> GetSuggestedWorkTypesAsync(Guid taskId, Guid authorId, int skip, int limit)
        {
            VerifyServerStatus();
            // Suggestions are keyed by both the task and the author, and neither id is checked for
            // Guid.Empty here.
            return await _worker.GetSuggestedWorkTypesAsync(taskId, authorId, skip, limit);
        }

        public async Task<QueryResult<EmailInboxMapping>> GetEmailInboxMappings(int page, int pageSize)
        {
            VerifyServerStatus();
            // Takes page and pageSize rather than skip and limit, and forwards them as given.
            return await _worker.GetEmailInboxMappings(page, pageSize);
        }

        private void VerifyServerStatus()
        {
            // Connected without Active fails this check, so a session in state Connected gets
            // NotConnectedToServer.
            var isServerConnected = _sessionInfo != null && _sessionInfo.State == States.State.Active;
            if (!isServerConnected)
            {
                throw new ApiException(ErrorCode.NotConnectedToServer);
            }
        }
    }
}
