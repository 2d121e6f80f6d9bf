using TalraLio.NetCommon;
using System;
using System.Threading.Tasks;
using TalraLio.Client.API.Model.Profiling;
using TalraLio.Client.API.Model;
using TalraLio.Rest.Client.Tasks.Queries;

namespace TalraLio.Client.API.Services.Interfaces
{
    /// <summary>
    /// Asynchronous queries for work types: all, recent, favourite and suggested. It also sets
    /// favourites and reads email inbox mappings.
    /// </summary>
    public interface IWorkTypeService : IClientService
    {
        /// <summary>
        /// Returns all the worktypes that are available to the user with the supplied
        /// where search conditions applied to the query.
        /// </summary>
        /// <param name="filteredQueryParameters">An object containing the search conditions for querying the host data source</param>
        /// <returns>An IEnumerable<WorkType> containing all available worktypes that match the supplied search conditions</returns>
        Task<QueryResult<WorkType>> GetWorkTypesAsync(FilteredQueryParameters filteredQueryParameters);

        /// <summary>
        /// Returns the WorkType with the specified Id
        /// </summary>
        /// <param name="workTypeId">WorkType id</param>
        /// <returns>WorkType</returns>
        Task<WorkType> GetWorkTypeAsync(Guid workTypeId);

        /// <summary>
        /// Sets a worktype as a favourite for the current user
        /// </summary>
        /// <param name="workTypeId">WorkType id</param>
        System.Threading.Tasks.Task SetFavouriteWorktypeAsync(Guid workTypeId, WorktypeFavouriteRequest request);

        /// <summary>
        /// Removes a worktype as a favourite for the current user
        /// </summary>
        /// <param name="workTypeId">WorkType id</param>
        System.Threading.Tasks.Task UnfavouriteWorktypeAsync(Guid workTypeId, WorktypeFavouriteRequest request);

        /// <summary>
        /// Returns recently used worktypes by the authorId worktype, along with page request 
        /// </summary>
        /// <param name="authorId">The id of the author</param>
        /// <param name="workTypeUsage">The worktype usage</param>
        /// <param name="skip">The number of worktypes to skip</param>
        /// <param name="limit">The number of worktypes to take</param>
        /// <returns>The list of recently used worktypes by the user</returns>
        Task<QueryResult<WorkType>> GetRecentWorkTypesAsync(Guid authorId, WorkTypeUsage workTypeUsage, int skip, int limit);

        /// <summary>
        /// Returns favourite worktypes by the authorId worktype, along with page request 
        /// </summary>
        /// <param name="authorId">The id of the author</param>
        /// <param name="usage">The worktype usage</param>
        /// <param name="skip">The number of worktypes to skip</param>
        /// <param name="limit">The number of worktypes to take</param>
        /// <returns>The list of favourite worktypes by the user</returns>
        Task<QueryResult<WorkType>> GetFavouriteWorkTypesAsync(Guid authorId, WorkTypeUsage usage, int skip, int limit);

        /// <summary>
        /// Returns a list of component match worktypes, along with page request 
        /// </summary>
        /// <param name="taskId">The id of the task</param>
        /// <param name="authorId">The id of the author</param>
        /// <param name="skip">The number of worktypes to skip</param>
        /// <param name="limit">The number of worktypes to take</param>
        /// <returns>The list of suggested worktypes that match the task's components</returns>
        Task<QueryResult<WorkType>> GetSuggestedWorkTypesAsync(Guid taskId, Guid authorId, int skip, int limit);

        /// <summary>
        /// Returns List of EmailInboxMapping with pagination
        /// </summary>
        Task<QueryResult<EmailInboxMapping>> GetEmailInboxMappings(int page, int pageSize);
    }
}
