/*
 * Refit contract for the tasks service's work type endpoints; the interface-level Headers
 * attribute gives every call a JSON Accept header and a bearer Authorization header, and each
 * method returns an IApiResponse wrapper instead of throwing on an error status. Lists take a
 * query-parameter object that Refit flattens into the query string, plus an optional
 * Accept-Language header.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Rest.Client.Common.Contracts;
using TalraLio.Rest.Client.Tasks.Queries;
using JetBrains.Annotations;
using Refit;
using TalraLio.Rest.Client.Tasks.Models.WorkType;

namespace TalraLio.Rest.Client.Tasks
{
    /// <summary>
    /// Work types: listing, favourites, suggestions and recent use.
    /// </summary>
    [PublicAPI]
    [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
    public interface IWorkTypeServiceV1 : IApiContract
    {
        /// <summary>
        /// Lists work types one filtered page at a time; the properties of queryParameters become
        /// query string values, and acceptLanguage is sent as the Accept-Language header.
        /// </summary>
        [Get("/tasks/v1/worktypes")]
        Task<IApiResponse<ICollection<WorkType>>> GetWorkTypes(FilteredQueryParameters queryParameters,
            [Header("Accept-Language")] string acceptLanguage = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Fetches a single work type by its Guid, with no language header.
        /// </summary>
        [Get("/tasks/v1/worktypes/{id}")]
        Task<IApiResponse<WorkType>> GetWorkType(Guid id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Same parameter shape as GetWorkTypes, against the favourites route, so the same query
        /// and language handling applies.
        /// </summary>
        [Get("/tasks/v1/worktypes/favourites")]
        Task<IApiResponse<ICollection<WorkType>>> GetFavouriteWorkTypes(FilteredQueryParameters queryParameters,
            [Header("Accept-Language")] string acceptLanguage = null, CancellationToken cancellationToken = default);

        /// <summary>Work types suggested for a user and a task.</summary>
        [Get("/tasks/v1/worktypes/suggested")]
        Task<IApiResponse<ICollection<WorkType>>> GetSuggestedWorkTypes(PagedUserAndTaskIdQueryParameters queryParameters,
            [Header("Accept-Language")] string acceptLanguage = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Same parameter shape as GetWorkTypes, against the recent route.
        /// </summary>
        [Get("/tasks/v1/worktypes/recent")]
        Task<IApiResponse<ICollection<WorkType>>> GetRecentWorkTypes(FilteredQueryParameters queryParameters,
            [Header("Accept-Language")] string acceptLanguage = null, CancellationToken cancellationToken = default);

        /// <summary>Mark a work type as a favourite of the user the request names.</summary>
        [Put("/tasks/v1/worktypes/{id}/favourite")]
        Task<IApiResponse> SetFavouriteWorktype(Guid id, [Query] WorktypeFavouriteRequest request,
            CancellationToken cancellationToken = default);

        /// <summary>Remove a work type from the favourites of the user the request names.</summary>
        [Delete("/tasks/v1/worktypes/{id}/favourite")]
        Task<IApiResponse> UnfavouriteWorktype(Guid id, [Query] WorktypeFavouriteRequest request,
            CancellationToken cancellationToken = default);
    }
}
