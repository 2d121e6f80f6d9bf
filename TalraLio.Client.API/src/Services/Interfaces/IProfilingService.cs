/*
 * Declares a client service that lists work types filtered by a usage value, either for a given
 * user Guid or for the logged-in user.
 */
using System.Collections.Generic;
using TalraLio.Client.API.Model.Profiling;
using TalraLio.NetCommon;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface IProfilingService : IClientService
    {
        IEnumerable<WorkType> GetWorkTypesForUser(System.Guid userGuid, WorkTypeUsage workTypeFilter);
        IEnumerable<WorkType> GetWorkTypesForLoggedInUser(WorkTypeUsage workTypeFilter);
    }
}
