/*
 * Declares a Refit client for form templates. The interface-level headers go on every call, and
 * each call returns an IApiResponse, so error statuses come back in the response instead of as
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Rest.Client.Common.Contracts;
using TalraLio.Rest.Client.Tasks.Queries;
using JetBrains.Annotations;
using Refit;
using TalraLio.Rest.Client.Tasks.Models.FormTemplate;

namespace TalraLio.Rest.Client.Tasks
{
    /// <summary>
    /// Form templates: read, list, create, update and delete.
    /// </summary>
    [PublicAPI]
    [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
    public interface IFormTemplateServiceV1 : IApiContract
    {
        /// <summary>
        /// Fetches one full template, by the id placed in the path.
        /// </summary>
        [Get("/tasks/v1/form-templates/{id}")]
        Task<IApiResponse<FormTemplate>> GetFormTemplate(Guid id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Lists template references; the query object's properties become the query string, and
        /// acceptLanguage may be left null.
        /// </summary>
        [Get("/tasks/v1/form-templates")]
        Task<IApiResponse<ICollection<FormTemplateReference>>> GetFormTemplates(FilteredQueryParameters query,
            [Header("Accept-Language")] string acceptLanguage = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Posts a new template and reads the created template from the response body.
        /// </summary>
        [Post("/tasks/v1/form-templates")]
        Task<IApiResponse<FormTemplate>> CreateFormTemplate([Body] FormTemplateRequest formTemplate,
            CancellationToken cancellationToken = default);

        /// <summary>Replace a form template; eTag is the version the change is based on (If-Match).</summary>
        [Put("/tasks/v1/form-templates/{id}")]
        Task<IApiResponse<FormTemplate>> UpdateFormTemplate(Guid id, [Body] FormTemplateRequest formTemplate,
            [Header("If-Match")] string eTag, CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes by id; no body is read, so the outcome is in the status.
        /// </summary>
        [Delete("/tasks/v1/form-templates/{id}")]
        Task<IApiResponse> DeleteFormTemplate(Guid id, CancellationToken cancellationToken = default);
    }
}
