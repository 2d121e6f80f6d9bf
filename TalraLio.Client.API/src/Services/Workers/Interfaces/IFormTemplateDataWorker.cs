using TalraLio.Client.API.Model;
using TalraLio.Rest.Client.Tasks.Queries;
using Model = TalraLio.Client.API.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    using Data = TalraLio.Client.API.Data.Model;
    /// <summary>
    /// Worker for form template data, with the same operations as IFormTemplateDataService.
    /// </summary>
    public interface IFormTemplateDataWorker
    {
        /// <summary>
        /// Returns the Form with the specified ID
        /// </summary>
        /// <param name="formTemplateGuid">Unique ID for the FormTemplate being requested</param>
        /// <returns>The requested FormTemplate</returns>
        Task<FormTemplate> GetFormTemplate(Guid formTemplateGuid);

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
    
        /// <summary>
        /// Deletes the FormTemplates with the passed IDs
        /// </summary>
        /// <param name="formTemplateIds">IDs of the FormTemplates to be deleted</param>
        System.Threading.Tasks.Task DeleteFormTemplates(IEnumerable<Guid> formTemplateIds);

        /// <summary>
        /// Creates a new FormTemplate
        /// </summary>
        /// <param name="formTemplate">FormTemplate to be created</param>
        Task<FormTemplate> CreateFormTemplate(FormTemplate formTemplate);

        /// <summary>
        /// Updates an existing formTemplate comment
        /// </summary>
        /// <param name="formTemplate">formTemplate comment to update</param>
        Task<FormTemplate> UpdateFormTemplate(FormTemplate formTemplate);
    }
}
