/*
 * Queries priorities, either paged through FilteredQueryParameters or singly by id, on top of the
 * IBaseService<Priority> members. Events report priorities added, updated or deleted, and
 * deletions carry only Guids.
 */
using TalraLio.Client.API.Model;
using TalraLio.Rest.Client.Tasks.Queries;
using System;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface IPriorityService : IClientService, IBaseService<Priority>
    {
        event PrioritiesAddedHandler PrioritiesAdded;
        event PrioritiesUpdatedHandler PrioritiesUpdated;
        event PrioritiesDeletedHandler PrioritiesDeleted;

        Task<QueryResult<Priority>> GetPriorities(FilteredQueryParameters filteredQueryParameters);
        Task<Priority> GetPriority(Guid priorityId);
    }
}
