/*
 * Converts service work types into profiling data-model work types, one collection at a time.
 */
using System.Collections.Generic;
using TalraLio.Client.API.Data.Model.Profiling;

namespace TalraLio.Client.API.Services.Helpers
{
    public interface IProfilingInfoConverter
    {
        IEnumerable<WorkType> ConvertWorkTypes(IEnumerable<TalraLio.Services.Common.Model.WorkType> workTypes);
    }
}
