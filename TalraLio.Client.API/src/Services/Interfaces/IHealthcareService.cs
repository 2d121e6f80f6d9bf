/*
 * Records, deletes and splits last-actioned-by entries for healthcare tasks asynchronously, and
 * fetches FHIR data mappings as a string-to-string dictionary.
 */
using TalraLio.Client.API.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface IHealthcareService : IClientService
    {
        System.Threading.Tasks.Task AddLastActionedByAsync(HealthcareTaskActionedBy actionedBy);
        System.Threading.Tasks.Task DeleteLastActionedByAsync(HealthcareTaskActionedBy actionedBy);
        System.Threading.Tasks.Task SplitLastActionedByAsync(HealthcareTaskActionedBy actionedBy);
        Task<Dictionary<string, string>> GetFhirDataMappingsAsync();
    }
}
