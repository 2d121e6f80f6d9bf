using System;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Common.Contracts;
using TalraLio.Rest.Client.Org.Models;
using JetBrains.Annotations;
using Refit;

namespace TalraLio.Rest.Client.Org
{
    /// <summary>
    /// Interface for Company Service.
    /// </summary>
    [PublicAPI]
    public interface ICompanyServiceV1 : IApiContract
    {
        /// <summary>
        /// Get Site from CompanyId.
        /// </summary>
        /// <param name="companyId">The Company Id.</param>
        /// <param name="cancellationToken">The cancellationToken for forwarding timeout from the client to server.</param>
        /// <returns>The site for this company.</returns>
        [Get("/org/v1/companies/{companyId}/site")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<SiteResponse>> GetSite(Guid companyId, CancellationToken cancellationToken = default);
    }
}
