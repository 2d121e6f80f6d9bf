/*
 * Wraps the work-type and config REST clients: each call builds query parameters, calls the
 * service, checks the status and maps REST models to client models with AutoMapper. List calls
 * read the overall count from the X-Total-Count header and return it with the mapped page as a
 * QueryResult. Both clients are created lazily on first use, so constructing the worker makes no
 * client. Failed responses go through VerifySuccess, except for recent work types, which logs and
 * throws an ApiException directly.
 */
using AutoMapper;

using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Model.Profiling;
using TalraLio.Core;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Tasks;
using TalraLio.Rest.Client.Tasks.Models.Config;
using TalraLio.Rest.Client.Tasks.Queries;

using Refit;

using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;

using IWorkTypeServiceClient = TalraLio.Rest.Client.Tasks.IWorkTypeServiceV1;
using IWorkTypeServiceWorker = TalraLio.Client.API.Services.Workers.Interfaces.IWorkTypeWorker;
using RestWorkType = TalraLio.Rest.Client.Tasks.Models.WorkType.WorkType;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Client.API.Services.Workers
{
    internal class WorkTypeWorker : IWorkTypeServiceWorker
    {
        private readonly ILogger _logger;
        private readonly IMapper _typeMapper;
        /// <summary>
        /// Each Lazy builds its client through the factory on first access and reuses it for later
        /// calls.
        /// </summary>
        private readonly Lazy<IWorkTypeServiceClient> _worktypeServiceProvider;
        private readonly Lazy<Rest.Client.Tasks.IConfigServiceV1> _configServiceProvider;
        private IWorkTypeServiceClient WorkTypeService => _worktypeServiceProvider.Value;
        private Rest.Client.Tasks.IConfigServiceV1 ConfigService => _configServiceProvider.Value;

        public WorkTypeWorker(ILogger logger, AutoMapper.IMapper mapper, IApiClientFactory<IWorkTypeServiceClient> workTypeServiceFactory, IApiClientFactory<Rest.Client.Tasks.IConfigServiceV1> configServiceFactory)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _typeMapper = mapper ?? throw new ArgumentNullException(nameof(mapper));

            // Create the relevant service client.
            _worktypeServiceProvider = new Lazy<IWorkTypeServiceClient>(() => workTypeServiceFactory.Create());
            _configServiceProvider = new Lazy<Rest.Client.Tasks.IConfigServiceV1>(() => configServiceFactory.Create());
        }

        public async Task<QueryResult<WorkType>> GetWorkTypesAsync(FilteredQueryParameters filteredQueryParameters)
        {
            // Null is rejected before any client is created or request is sent.
            if (filteredQueryParameters is null)
            {
                throw new ArgumentNullException(nameof(filteredQueryParameters));
            }
                    
            // The using keeps the response alive while headers and content are read, then disposes
            // it when the method ends.
            using var response = await WorkTypeService.GetWorkTypes(filteredQueryParameters);
            // The status is checked before headers or content are read, so a failed response is
            // never mapped.
            response.VerifySuccess(_logger, () => (ErrorCode.ProfilingWorkTypeQueryFailed, $"Unable to retrieve WorkTypes with filter: {filteredQueryParameters.Filter}"));

            // Example: a header value "57" gives 57, a missing header gives 0, and only the first
            // value counts; a non-numeric value makes Int32.Parse throw.
            int totalCount = response.Headers.TryGetValues("X-Total-Count", out IEnumerable<string> values) ? Int32.Parse(values.FirstOrDefault() ?? "0") : 0;
            // ToArray maps every item now, so the QueryResult holds finished client models rather
            // than a deferred query over the disposed response.
            var worktypes = response.Content.Select(x => _typeMapper.Map<RestWorkType, WorkType>(x)).ToArray();
            return new QueryResult<WorkType>(worktypes, totalCount);
        }

        public async Task<WorkType> GetWorkTypeAsync(Guid workTypeId)
        {
            // Guid.Empty is rejected before any request; the parameter name becomes the exception
            // message.
            if (workTypeId == Guid.Empty) { throw new ArgumentException(nameof(workTypeId)); }

            using var response = await WorkTypeService.GetWorkType(workTypeId);
            response.VerifySuccess(_logger, () => (ErrorCode.ProfilingWorkTypeQueryFailed, $"Unable to retrieve WorkType ID: {workTypeId}"));
            
            return _typeMapper.Map<RestWorkType, WorkType>(response.Content);
        }

        public async Task SetFavouriteWorktypeAsync(Guid workTypeId, WorktypeFavouriteRequest request)
        {
            // Unlike GetWorkTypeAsync, the message carries the invalid id and the parameter name
            // is set separately.
            if (workTypeId == Guid.Empty) { throw new ArgumentException($"Invalid worktype ID: {workTypeId}", nameof(workTypeId)); }

            using var response = await WorkTypeService.SetFavouriteWorktype(workTypeId, request);
            response.VerifySuccess(_logger, () => (ErrorCode.ProfilingWorkTypeQueryFailed, $"Unable to favourite WorkType ID: {workTypeId}"));
        }

        public async Task UnfavouriteWorktypeAsync(Guid workTypeId,WorktypeFavouriteRequest request)
        {
            // Same guard as favouriting; the same request type is passed to the unfavourite
            // endpoint.
            if (workTypeId == Guid.Empty) { throw new ArgumentException($"Invalid worktype ID: {workTypeId}", nameof(workTypeId)); }

            using var response = await WorkTypeService.UnfavouriteWorktype(workTypeId, request);
            response.VerifySuccess(_logger, () => (ErrorCode.ProfilingWorkTypeQueryFailed, $"Unable to unfavourite WorkType ID: {workTypeId}"));
        }

        public async Task<QueryResult<WorkType>> GetRecentWorkTypesAsync(Guid authorId, NetCommon.WorkTypeUsage workTypeUsage, int skip, int limit)
        {
            // The enum value's name is quoted in single quotes inside the filter, and authorId is
            // sent as the user the recent list belongs to.
            var filteredQueryParameters = new FilteredQueryParameters()
            {
                Filter = $"usage eq '{workTypeUsage}'",
                Skip = skip,
                Limit = limit,
                UserId = authorId
            };

            using var response = await WorkTypeService.GetRecentWorkTypes(filteredQueryParameters);
            // This method checks the status itself, logging the response error and passing it as
            // the inner exception of the thrown ApiException.
            if (!response.IsSuccessStatusCode)
            {
                _logger.Error(response.Error, $"Failed to retrieve recent WorkTypes with filter: {filteredQueryParameters.Filter}");
                throw new ApiException(ErrorCode.ProfilingWorkTypeQueryFailed, $"Unable to retrieve recent WorkTypes with filter: {filteredQueryParameters.Filter}", response.Error);
            }

            int totalCount = response.Headers.TryGetValues("X-Total-Count", out IEnumerable<string> values) ? Int32.Parse(values.FirstOrDefault() ?? "0") : 0;
            var worktypes = response.Content.Select(x => _typeMapper.Map<RestWorkType, WorkType>(x)).ToArray();
            return new QueryResult<WorkType>(worktypes, totalCount);
        }

        public async Task<QueryResult<WorkType>> GetFavouriteWorkTypesAsync(Guid authorId, NetCommon.WorkTypeUsage usage, int skip, int limit)
        {
            // Built like the recent query, so the two differ only in the endpoint called.
            var filteredQueryParameters = new FilteredQueryParameters()
            {
                Filter = $"usage eq '{usage}'",
                Skip = skip,
                Limit = limit,
                UserId = authorId
            };

            using var response = await WorkTypeService.GetFavouriteWorkTypes(filteredQueryParameters);
            response.VerifySuccess(_logger, () => (ErrorCode.ProfilingWorkTypeQueryFailed, $"Unable to retrieve favourite WorkTypes with filter: {filteredQueryParameters.Filter}"));

            int totalCount = response.Headers.TryGetValues("X-Total-Count", out IEnumerable<string> values) ? Int32.Parse(values.FirstOrDefault() ?? "0") : 0;
            var worktypes = response.Content.Select(x => _typeMapper.Map<RestWorkType, WorkType>(x)).ToArray();
            return new QueryResult<WorkType>(worktypes, totalCount);
        }
        
        public async Task<QueryResult<WorkType>> GetSuggestedWorkTypesAsync(Guid taskId, Guid authorId, int skip, int limit)
        {
            // Suggestions are scoped by task and user with paging only; no usage filter is sent.
            var taskIdFilteredQueryParameters = new PagedUserAndTaskIdQueryParameters()
            {
                Skip = skip,
                Limit = limit,
                UserId = authorId,
                TaskId = taskId
            };
            
            using var response = await WorkTypeService.GetSuggestedWorkTypes(taskIdFilteredQueryParameters);
            response.VerifySuccess(_logger, () => (ErrorCode.ProfilingWorkTypeQueryFailed, $"Unable to retrieve suggested WorkTypes for Task ID: {taskId}"));

            int totalCount = response.Headers.TryGetValues("X-Total-Count", out IEnumerable<string> values) ? Int32.Parse(values.FirstOrDefault() ?? "0") : 0;
            var worktypes = response.Content.Select(x => _typeMapper.Map<RestWorkType, WorkType>(x)).ToArray();
            return new QueryResult<WorkType>(worktypes, totalCount);
        }

        public async Task<QueryResult<Model.EmailInboxMapping>> GetEmailInboxMappings(int page, int pageSize)
        {
            // Pages are 1-based: page 3 with pageSize 20 gives Skip 40, Limit 20, and page 0 or
            // below clamps Skip to 0.
            var pagedQueryParameters = new PagedQueryParameters
            {
                Skip = Math.Max(0, (page - 1) * pageSize),
                Limit = pageSize
            };

            using var response = await ConfigService.GetEmailInboxes(pagedQueryParameters);
            // Failures here report GeneralError rather than the profiling code the work-type calls
            // use.
            response.VerifySuccess(_logger, () => (ErrorCode.GeneralError, "Unable to retrieve email inbox mappings"));

            int totalCount = response.Headers.TryGetValues("X-Total-Count", out IEnumerable<string> values) ? Int32.Parse(values.FirstOrDefault() ?? "0") : 0;
            // The fully qualified names separate the REST inbox mapping from the client model of
            // the same name.
            var items = response.Content.Select(x => _typeMapper.Map<Rest.Client.Tasks.Models.Config.EmailInboxMapping, Model.EmailInboxMapping>(x)).ToArray();
            return new QueryResult<Model.EmailInboxMapping>(items, totalCount);
        }
    }
}
