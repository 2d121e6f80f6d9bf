using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalraLio.Client.API.Model;
using TalraLio.Rest.Client.Tasks.Queries;

namespace TalraLio.Client.API.Services.Interfaces
{
    /// <summary>
    /// Asynchronous create, read, update and delete for form templates, plus paged and filtered
    /// queries.
    /// </summary>
    public interface IFormTemplateDataService : IClientService
    {
        /// <summary>
        /// Returns the Form with the specified ID
        /// </summary>
        /// <param name="formTemplateId">Unique ID for the FormTemplate being requested</param>
        /// <returns>The requested FormTemplate</returns>
        Task<FormTemplate> GetFormTemplate(Guid formTemplateId);

        /// <summary>
        /// Creates a new FormTemplate
        /// </summary>
        /// <param name="formTemplate">FormTemplate to be created</param>
        /// <returns>The form template that is stored on the server</returns>
        Task<FormTemplate> CreateFormTemplate(FormTemplate formTemplate);

        /// <summary>
        /// Updates an existing formTemplate comment
        /// </summary>
        /// <param name="formTemplate">formTemplate comment to update</param>
        Task<FormTemplate> UpdateFormTemplate(FormTemplate formTemplate);

        /// <summary>
        /// Deletes the FormTemplates with the passed IDs
        /// </summary>
        /// <param name="formTemplateIds">IDs of the FormTemplates to be deleted</param>
        System.Threading.Tasks.Task DeleteFormTemplates(IEnumerable<Guid> formTemplateIds);

        /// <summary>
        /// Get the form templates for given query parameters like author, worktype, form
        /// </summary>
        /// <param name="filteredQueryParams">Query parameters</param>
        /// <param name="authorGuid">Unique ID of the author</param>
        /// <param name="worktypeId">Unique ID of the worktype</param>
        /// <param name="formId">Unique ID of the form</param>
        Task<IEnumerable<FormTemplateRef>> GetFormTemplateInfo(FilteredQueryParameters filteredQueryParams, Guid authorGuid, Guid worktypeId, Guid formId);

        /// <summary>
        /// Get the form templates for given query parameters like author, worktype, form with pagination
        /// </summary>
        /// <param name="filteredQueryParams">Query parameters</param>
        /// <param name="locale">Lcoale value to be sent</param>
        Task<QueryResult<FormTemplateRef>> GetFormTemplates(FilteredQueryParameters filteredQueryParams, int locale);
    }
}
