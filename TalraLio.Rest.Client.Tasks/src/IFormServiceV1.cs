using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Rest.Client.Common.Contracts;
using TalraLio.Rest.Client.Tasks.Queries;
using JetBrains.Annotations;
using Refit;
using TalraLio.Rest.Client.Tasks.Models.Form;

namespace TalraLio.Rest.Client.Tasks
{
    /// <summary>
    /// Task forms.
    /// </summary>
    [PublicAPI]
    [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
    public interface IFormServiceV1 : IApiContract
    {
        /// <summary>A form, by its id or by the id of a form instance (a null id is left out of the query).</summary>
        [Get("/tasks/v1/forms")]
        Task<IApiResponse<Form>> GetForm([Query] Guid? id, [Query] Guid? instanceId, CancellationToken cancellationToken = default);
    }
}
