// Stand-in for TalraLio.Rest.Client.Healthcare (the maker's healthcare REST client, not served by any registry):
// the calls the client API makes on the healthcare service.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Refit;
using TalraLio.Rest.Client.Common.Contracts;
using TalraLio.Rest.Client.Healthcare.Models;

namespace TalraLio.Rest.Client.Healthcare
{
    [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
    public interface IHealthcareServiceV1 : IApiContract
    {
        /// <summary>Record who last actioned a healthcare task, and for which encounter.</summary>
        [Post("/healthcare/v1/tasks/last-actioned-by")]
        Task<IApiResponse> AddLastActionedBy([Body] LastActionedByAddRequest body, CancellationToken cancellationToken = default);

        /// <summary>Remove the last-actioned-by record of a healthcare task.</summary>
        [Delete("/healthcare/v1/tasks/last-actioned-by")]
        Task<IApiResponse> DeleteLastActionedBy([Body] LastActionedByDeleteRequest body, CancellationToken cancellationToken = default);

        /// <summary>Carry the last-actioned-by record over to the tasks split from a healthcare task.</summary>
        [Post("/healthcare/v1/tasks/last-actioned-by/split")]
        Task<IApiResponse> SplitLastActionedBy([Body] LastActionedBySplitRequest body, CancellationToken cancellationToken = default);

        /// <summary>The mapping of task fields to FHIR data names.</summary>
        [Get("/healthcare/v1/fhir/data-mappings")]
        Task<IApiResponse<Dictionary<string, string>>> GetFhirDataMappings(CancellationToken cancellationToken = default);
    }
}
