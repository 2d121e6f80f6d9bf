/*
 * Declares reading data-model work types, either for one user Guid or with no user given.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Data.Model.Profiling;

namespace TalraLio.Client.API.Services.Providers.Interfaces
{
    public interface IProfilingDataProvider
    {
        IEnumerable<WorkType> GetWorkTypes(Guid userGuid);
        IEnumerable<WorkType> GetWorkTypes();
    }
}
