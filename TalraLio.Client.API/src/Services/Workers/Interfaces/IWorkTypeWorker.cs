/*
 * Declares asynchronous work type queries and favourite changes: filtered, single, recent,
 * favourite and suggested lists, plus email inbox mappings. Every list comes back as a
 * QueryResult; the single lookup and the favourite calls do not.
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

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    /// <summary>
    /// The public surface of <see cref="WorkTypeWorker"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface IWorkTypeWorker
    {
        Task<QueryResult<WorkType>> GetWorkTypesAsync(FilteredQueryParameters filteredQueryParameters);
        Task<WorkType> GetWorkTypeAsync(Guid workTypeId);
        /// <summary>
        /// Setting and clearing a favourite both take the work type id plus a
        /// WorktypeFavouriteRequest.
        /// </summary>
        Task SetFavouriteWorktypeAsync(Guid workTypeId, WorktypeFavouriteRequest request);
        Task UnfavouriteWorktypeAsync(Guid workTypeId,WorktypeFavouriteRequest request);
        /// <summary>
        /// The recent, favourite and suggested lists are paged by skip and limit.
        /// </summary>
        Task<QueryResult<WorkType>> GetRecentWorkTypesAsync(Guid authorId, NetCommon.WorkTypeUsage workTypeUsage, int skip, int limit);
        Task<QueryResult<WorkType>> GetFavouriteWorkTypesAsync(Guid authorId, NetCommon.WorkTypeUsage usage, int skip, int limit);
        Task<QueryResult<WorkType>> GetSuggestedWorkTypesAsync(Guid taskId, Guid authorId, int skip, int limit);
        /// <summary>
        /// Unlike the work type lists, inbox mappings are paged by page number and page size. This
        /// method has no Async suffix, though it returns a Task.
        /// </summary>
        Task<QueryResult<Model.EmailInboxMapping>> GetEmailInboxMappings(int page, int pageSize);
    }
}
